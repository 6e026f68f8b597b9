#!/usr/bin/env bash
# Installs what Dictionary parser needs under Mono on Debian, and makes the ru_RU.windows1251 locale
# that gives Mono's Encoding.Default code page 1251, as on a Russian Windows.
set -e
apt-get update
DEBIAN_FRONTEND=noninteractive apt-get install -y mono-devel libmono-system-windows-forms4.0-cil locales xvfb xauth
zcat /usr/share/i18n/charmaps/CP1251.gz | sed 's/^<code_set_name> CP1251/<code_set_name> windows-1251/' > /tmp/windows-1251
localedef -i ru_RU -f /tmp/windows-1251 ru_RU.windows1251
