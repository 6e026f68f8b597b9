/*
 * Tests Dictionary.parse end to end. Each test writes lines into its own temporary folder and
 * parses them. It then reads back the files parse leaves in that folder and checks the statistics
 * getters, with assertOffsets decoding an offsets file against its data file.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

namespace DictionaryParser.Tests
{
	/// <summary>
	/// Parses dictionaries written into a new temporary folder, as MainForm does with the chosen file.
	/// </summary>
	public class DictionaryTests
	{
		/// <summary>
		/// Code page 1251 stores each character, Cyrillic included, in one byte, so the byte
		/// lengths below equal character counts.
		/// </summary>
		private static readonly Encoding windows1251 = Encoding.GetEncoding(1251);

		/// <summary>
		/// Writes the lines, each ending in '\n', as windows-1251 into a new folder. Returns the file name.
		/// </summary>
		private static string write(string[] lines)
		{
			// A fresh GUID folder per call keeps the output files of different tests apart.
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(folder);
			string fileName = Path.Combine(folder, "dictionary.txt");
			// The trailing '\n' ends the last line like every other line.
			File.WriteAllBytes(fileName, windows1251.GetBytes(string.Join("\n", lines) + "\n"));
			return fileName;
		}

		/// <summary>
		/// Writes the lines into a new folder and parses them. Returns the folder.
		/// </summary>
		private static string parse(Dictionary dictionary, string[] lines)
		{
			string fileName = write(lines);
			dictionary.parse(fileName);
			return Path.GetDirectoryName(fileName);
		}

		/// <summary>
		/// Checks that each big-endian entry of the index points at the first byte of its line.
		/// </summary>
		private static void assertOffsets(byte[] index, byte[] file, string[] lines)
		{
			Assert.Equal(lines.Length * 4, index.Length);
			for (int i = 0; i < lines.Length; i++)
			{
				// Entries are big-endian: bytes 0,0,0,4 give offset 4, the start of "кот" in
				// "cat\nкот\n".
				int offset = (index[4 * i] << 24) | (index[4 * i + 1] << 16) | (index[4 * i + 2] << 8) | index[4 * i + 3];
				// The line runs to the next '\n', so the offset must point at the first byte of
				// the matching line.
				int end = Array.IndexOf(file, (byte)'\n', offset);
				Assert.Equal(lines[i], windows1251.GetString(file, offset, end - offset));
			}
		}

		[Fact]
		public void parseWritesFilesIndexesAndStatistics()
		{
			Dictionary dictionary = new Dictionary();
			// The empty line yields no entry, and only the first '|' splits word from description,
			// so "кошка|pet" stays whole.
			string folder = parse(dictionary, new string[] { "cat|small animal", "", "кот|кошка|pet", "ox|big", "dog|a b" });

			byte[] words = File.ReadAllBytes(Path.Combine(folder, "Words.txt"));
			byte[] descriptions = File.ReadAllBytes(Path.Combine(folder, "Descriptions.txt"));
			Assert.Equal(windows1251.GetBytes("cat\nкот\nox\ndog\n"), words);
			Assert.Equal(windows1251.GetBytes("small animal\nкошка|pet\nbig\na b\n"), descriptions);
			assertOffsets(File.ReadAllBytes(Path.Combine(folder, "WordsOffsets.txt")), words, new string[] { "cat", "кот", "ox", "dog" });
			assertOffsets(File.ReadAllBytes(Path.Combine(folder, "DescriptionsOffsets.txt")), descriptions, new string[] { "small animal", "кошка|pet", "big", "a b" });

			Assert.Equal(4, dictionary.getCount());
			// Words take 4+4+3+4 = 15 bytes and descriptions 13+10+4+4 = 31; each offsets file
			// holds 4 entries of 4 bytes.
			Assert.Equal(new long[] { 15, 31, 16, 16 }, new long[] { dictionary.getWordsFileSize(), dictionary.getDescriptionsFileSize(), dictionary.getWordsOffsetsFileSize(), dictionary.getDescriptionsOffsetsFileSize() });
			// Indexes count entries, not input lines, so "ox" gets 2 despite the empty line; on
			// equal sizes the first entry wins ("cat" over "кот" and "dog", "big" over "a b").
			Assert.Equal(new object[] { 2, 2, "ox" }, new object[] { dictionary.getMinWordSize(), dictionary.getMinWordSizeIndex(), dictionary.getMinWordSizeWord() });
			Assert.Equal(new object[] { 3, 0, "cat" }, new object[] { dictionary.getMaxWordSize(), dictionary.getMaxWordSizeIndex(), dictionary.getMaxWordSizeWord() });
			Assert.Equal(new object[] { 3, 2, "ox" }, new object[] { dictionary.getMinDescriptionSize(), dictionary.getMinDescriptionSizeIndex(), dictionary.getMinDescriptionSizeWord() });
			// The description getters report the entry's word, not the description.
			Assert.Equal(new object[] { 12, 0, "cat" }, new object[] { dictionary.getMaxDescriptionSize(), dictionary.getMaxDescriptionSizeIndex(), dictionary.getMaxDescriptionSizeWord() });
		}

		[Fact]
		public void parseSplitsDescriptionsIntoPieces()
		{
			string[] lines = new string[700];
			for (int i = 0; i < lines.Length; i++)
			{
				// Each description is 49 bytes plus '\n', so 700 lines make 35000 bytes.
				lines[i] = "w|" + new string('x', 49);
			}
			string folder = parse(new Dictionary(), lines);

			byte[] descriptions = File.ReadAllBytes(Path.Combine(folder, "Descriptions.txt"));
			byte[] d0 = File.ReadAllBytes(Path.Combine(folder, "D0.txt"));
			byte[] d1 = File.ReadAllBytes(Path.Combine(folder, "D1.txt"));
			byte[] d2 = File.ReadAllBytes(Path.Combine(folder, "D2.txt"));
			// Pieces hold 16384 bytes each, leaving 35000 - 32768 = 2232 for D2.
			Assert.Equal(new int[] { 35000, 16384, 16384, 2232 }, new int[] { descriptions.Length, d0.Length, d1.Length, d2.Length });
			byte[] joined = new byte[descriptions.Length];
			d0.CopyTo(joined, 0);
			d1.CopyTo(joined, 16384);
			d2.CopyTo(joined, 32768);
			Assert.Equal(descriptions, joined);
		}

		[Fact]
		public void parseOfLineWithoutSeparatorThrowsAndClosesFiles()
		{
			string fileName = write(new string[] { "cat|small animal", "dog" });
			// "dog" has no '|', and parse lets the resulting exception out.
			Assert.Throws<ArgumentOutOfRangeException>(() => new Dictionary().parse(fileName));

			string words = Path.Combine(Path.GetDirectoryName(fileName), "Words.txt");
			// FileShare.None opens only if no other handle holds Words.txt, so this shows parse
			// closed it after the failure.
			using (FileStream stream = new FileStream(words, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
			{
				// Four bytes is "cat\n", the entry written before the bad line.
				Assert.Equal(4, stream.Length);
			}
		}

		[Fact]
		public void parseOfEmptyLinesOnlyLeavesNoEntries()
		{
			Dictionary dictionary = new Dictionary();
			parse(dictionary, new string[] { "", "" });

			Assert.Equal(0, dictionary.getCount());
			// With no entries the minimum sizes stay at Int32.MaxValue, every index at -1 and
			// every word empty.
			Assert.Equal(new int[] { Int32.MaxValue, Int32.MaxValue }, new int[] { dictionary.getMinWordSize(), dictionary.getMinDescriptionSize() });
			Assert.Equal(new int[] { -1, -1, -1, -1 }, new int[] { dictionary.getMinWordSizeIndex(), dictionary.getMaxWordSizeIndex(), dictionary.getMinDescriptionSizeIndex(), dictionary.getMaxDescriptionSizeIndex() });
			Assert.Equal(new string[] { "", "", "", "" }, new string[] { dictionary.getMinWordSizeWord(), dictionary.getMaxWordSizeWord(), dictionary.getMinDescriptionSizeWord(), dictionary.getMaxDescriptionSizeWord() });
		}
	}
}
