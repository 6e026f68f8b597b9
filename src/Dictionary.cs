/*
 * Converts a dictionary text file with one 'word|description' entry per line into a words file, a
 * descriptions file and two binary offset index files, then cuts the descriptions file into
 * fixed-size chunks. parse does the whole job in one pass over the input. It writes each entry to
 * the four outputs and keeps the entry count and the shortest and longest words and descriptions
 * in fields. It then records the output sizes, closes the files and calls split. The getters only
 * return those fields, so they show the last parse; before any parse they return field defaults.
 */
using System;
using System.Text;
using System.IO;

namespace DictionaryParser
{
	public class Dictionary
	{
		private const string wordsFileName = "Words.txt";
		private const string descriptionsFileName = "Descriptions.txt";
		private const string wordsOffsetsFileName = "WordsOffsets.txt";
		private const string descriptionsOffsetsFileName = "DescriptionsOffsets.txt";
		/// <summary>
		/// Chunk size in bytes used when split cuts Descriptions.txt; a 40000-byte file, for
		/// example, gives two 16384-byte chunks and one of 7232 bytes.
		/// </summary>
		private const long splitDescriptionsFileSize = 16384;
		
		private long wordsFileSize;
		private long descriptionsFileSize;
		private long wordsOffsetsFileSize;
		private long descriptionsOffsetsFileSize;
		
		/// <summary>
		/// Extremes over all parsed entries. The matching Index fields hold the zero-based position
		/// among non-empty lines, and the Word fields hold the entry's word even for the
		/// description extremes.
		/// </summary>
		private int minWordSize;
		private int maxWordSize;
		private int minDescriptionSize;
		private int maxDescriptionSize;
		
		private int minWordSizeIndex;
		private int maxWordSizeIndex;
		private int minDescriptionSizeIndex;
		private int maxDescriptionSizeIndex;
		
		private string minWordSizeWord;
		private string maxWordSizeWord;
		private string minDescriptionSizeWord;
		private string maxDescriptionSizeWord;
		
		private int count;

		public Dictionary()
		{
		}
		
		/// <summary>
		/// Output files are created next to the input, overwriting existing ones; paths are joined
		/// with a backslash.
		/// </summary>
		public void parse(string fileName)
		{
			count = 0;
			
			using StreamReader sr = new StreamReader(fileName, Encoding.Default);
			using StreamWriter wordsStreamWriter = new StreamWriter(Path.GetDirectoryName(fileName) + '\\' + wordsFileName, false, Encoding.Default);
			using StreamWriter descriptionsStreamWriter = new StreamWriter(Path.GetDirectoryName(fileName) + '\\' + descriptionsFileName, false, Encoding.Default);
			using FileStream wordsOffsetsFileStream = new FileStream(Path.GetDirectoryName(fileName) + '\\' + wordsOffsetsFileName, FileMode.Create);
			using FileStream descriptionsOffsetsFileStream = new FileStream(Path.GetDirectoryName(fileName) + '\\' + descriptionsOffsetsFileName, FileMode.Create);
			
			// Min starts at Int32.MaxValue and max at 0, so the first entry sets both; with no
			// entries they keep these values, with index -1 and an empty word.
			minWordSize = Int32.MaxValue;
			maxWordSize = 0;
			minDescriptionSize = Int32.MaxValue;
			maxDescriptionSize = 0;
			
			minWordSizeIndex = -1;
			maxWordSizeIndex = -1;
			minDescriptionSizeIndex = -1;
			maxDescriptionSizeIndex = -1;
			
			minWordSizeWord = "";
			maxWordSizeWord = "";
			minDescriptionSizeWord = "";
			maxDescriptionSizeWord = "";

			string str;
			Int32 wordsOffset = 0;
			Int32 descriptionsOffset = 0;
			while ((str = sr.ReadLine()) != null)
			{
				// Empty lines are skipped and not counted, so they shift neither indices nor
				// offsets.
				if (str == "")
					continue;
				// Splits at the first '|', so later '|' characters stay in the description; a
				// non-empty line without '|' gives -1 here, Substring throws
				// ArgumentOutOfRangeException and the parse stops.
				Int32 i = str.IndexOf('|');
				string word = str.Substring(0, i);
				string description = str.Substring(i + 1);
				
				wordsStreamWriter.Write(word + '\n');
				descriptionsStreamWriter.Write(description + '\n');
				
				// Writes where this entry starts as a 4-byte big-endian integer, so entry n's
				// offset sits at byte 4*n; an offset of 258 is written as 00 00 01 02.
				wordsOffsetsFileStream.WriteByte((byte)((wordsOffset >> 24) & 255));
				wordsOffsetsFileStream.WriteByte((byte)((wordsOffset >> 16) & 255));
				wordsOffsetsFileStream.WriteByte((byte)((wordsOffset >> 8) & 255));
				wordsOffsetsFileStream.WriteByte((byte)((wordsOffset & 255)));
				
				descriptionsOffsetsFileStream.WriteByte((byte)((descriptionsOffset >> 24) & 255));
				descriptionsOffsetsFileStream.WriteByte((byte)((descriptionsOffset >> 16) & 255));
				descriptionsOffsetsFileStream.WriteByte((byte)((descriptionsOffset >> 8) & 255));
				descriptionsOffsetsFileStream.WriteByte((byte)((descriptionsOffset & 255)));
				
				// Strict comparisons mean ties keep the earliest entry.
				if (word.Length < minWordSize)
				{
					minWordSize = word.Length;
					minWordSizeIndex = count;
					minWordSizeWord = word;
				}
				
				if (word.Length > maxWordSize)
				{
					maxWordSize = word.Length;
					maxWordSizeIndex = count;
					maxWordSizeWord = word;
				}
				
				if (description.Length < minDescriptionSize)
				{
					minDescriptionSize = description.Length;
					minDescriptionSizeIndex = count;
					minDescriptionSizeWord = word;
				}
				
				if (description.Length > maxDescriptionSize)
				{
					maxDescriptionSize = description.Length;
					maxDescriptionSizeIndex = count;
					maxDescriptionSizeWord = word;
				}
				
				// Offsets advance by the string length in characters plus one for the '\n': words
				// "a" then "bc" get offsets 0 and 2.
				wordsOffset += (word.Length + 1);
				descriptionsOffset += (description.Length + 1);
				
				count += 1;
			}
			
			// Flushing first makes the base stream lengths include all buffered data.
			wordsStreamWriter.Flush();
			descriptionsStreamWriter.Flush();
			wordsOffsetsFileStream.Flush();
			descriptionsOffsetsFileStream.Flush();
			
			wordsFileSize = wordsStreamWriter.BaseStream.Length;
			descriptionsFileSize = descriptionsStreamWriter.BaseStream.Length;
			wordsOffsetsFileSize = wordsOffsetsFileStream.Length;
			descriptionsOffsetsFileSize = descriptionsOffsetsFileStream.Length;
			
			// Closing here releases the descriptions file before split reopens it; the using
			// declarations alone would keep it open until parse returns.
			wordsStreamWriter.Close();
			descriptionsStreamWriter.Close();
			wordsOffsetsFileStream.Close();
			descriptionsOffsetsFileStream.Close();
			sr.Close();
			
			split(Path.GetDirectoryName(fileName) + '\\' + descriptionsFileName, splitDescriptionsFileSize);
		}
		
		/// <summary>
		/// Copies the file into sequential chunks of splitFileSize bytes, named after the first
		/// character of the file name plus a chunk number, so Descriptions.txt becomes D0.txt,
		/// D1.txt and so on. Cuts fall on byte positions, not line ends.
		/// </summary>
		private void split(string filePath, long splitFileSize)
		{
			FileStream originalFileStream = new FileStream(filePath, FileMode.Open);
			long originalFileSize = originalFileStream.Length;
			
			// Full chunks come from integer division; the remainder goes to one final file, which
			// is empty when the size is an exact multiple.
			int iterations = (int)(originalFileSize / splitFileSize);
			long lastIterationSize = originalFileSize - iterations*splitFileSize;
			
			int i;
			for (i = 0; i < iterations; i++)
			{
				FileStream splitFileStream = new FileStream(Path.GetDirectoryName(filePath) + '\\' + Path.GetFileName(filePath)[0] + Convert.ToString(i) + ".txt", FileMode.Create);
				byte[] splitFileBytes = new byte[splitFileSize];
				originalFileStream.Read(splitFileBytes, 0, (int)splitFileSize);
				splitFileStream.Write(splitFileBytes, 0, (int)splitFileSize);
				splitFileStream.Close();
			}
			
			// i equals iterations here, so the last chunk takes the next number.
			FileStream lastSplitFileStream = new FileStream(Path.GetDirectoryName(filePath) + '\\' + Path.GetFileName(filePath)[0] + Convert.ToString(i) + ".txt", FileMode.Create);
			byte[] lastSplitFileBytes = new byte[lastIterationSize];
			originalFileStream.Read(lastSplitFileBytes, 0, (int)lastIterationSize);
			lastSplitFileStream.Write(lastSplitFileBytes, 0, (int)lastIterationSize);
			lastSplitFileStream.Close();
			
			originalFileStream.Close();
		}
		
		public string getWordsFileName()
		{
			return wordsFileName;
		}
		
		public string getDescriptionsFileName()
		{
			return descriptionsFileName;
		}
		
		public string getWordsOffsetsFileName()
		{
			return wordsOffsetsFileName;
		}
		
		public string getDescriptionsOffsetsFileName()
		{
			return descriptionsOffsetsFileName;
		}
		
		public long getWordsFileSize()
		{
			return wordsFileSize;
		}
		
		public long getDescriptionsFileSize()
		{
			return descriptionsFileSize;
		}
		
		public long getWordsOffsetsFileSize()
		{
			return wordsOffsetsFileSize;
		}
		
		public long getDescriptionsOffsetsFileSize()
		{
			return descriptionsOffsetsFileSize;
		}
		
		public int getMinWordSize()
		{
			return minWordSize;
		}
		
		public int getMaxWordSize()
		{
			return maxWordSize;
		}
		
		public int getMinDescriptionSize()
		{
			return minDescriptionSize;
		}
		
		public int getMaxDescriptionSize()
		{
			return maxDescriptionSize;
		}
		
		public int getMinWordSizeIndex()
		{
			return minWordSizeIndex;
		}
		
		public int getMaxWordSizeIndex()
		{
			return maxWordSizeIndex;
		}
		
		public int getMinDescriptionSizeIndex()
		{
			return minDescriptionSizeIndex;
		}
		
		public int getMaxDescriptionSizeIndex()
		{
			return maxDescriptionSizeIndex;
		}
		
		public string getMinWordSizeWord()
		{
			return minWordSizeWord;
		}
		
		public string getMaxWordSizeWord()
		{
			return maxWordSizeWord;
		}
		
		public string getMinDescriptionSizeWord()
		{
			return minDescriptionSizeWord;
		}
		
		public string getMaxDescriptionSizeWord()
		{
			return maxDescriptionSizeWord;
		}
		
		public int getCount()
		{
			return count;
		}
	}
}
