#!/bin/sh
# Lays out a runnable data root in TARGET (the folder SYSAVEL_ROOT names):
#   TARGET/sysavel/Common.sdf and TARGET/sysavel/<subject>/Repository.sdf, each made from its .sql,
#   the subjects' files (category XML, templates, name columns, question and print files),
#   the folders of the paths table (my_print with the folders of print_directory.xml),
#   TARGET/temp (setting TempFolder) with BACK/ below it.
# Settings RootFolder and TempFolder and the paths get the absolute folders of this machine.
# usage: data/layout.sh TARGET
set -e
[ -n "$1" ] || { echo "usage: $0 TARGET" >&2; exit 1; }
src=$(cd "$(dirname "$0")" && pwd)
mkdir -p "$1"
root=$(cd "$1" && pwd)
sys="$root/sysavel"
mkdir -p "$sys" "$root/temp/BACK"
[ ! -f "$src/help.chm" ] || cp "$src/help.chm" "$sys/"

rm -f "$sys/Common.sdf"
sqlite3 "$sys/Common.sdf" < "$src/Common.sql"
q() { printf %s "$1" | sed "s/'/''/g"; }
sqlite3 "$sys/Common.sdf" "UPDATE settings SET value = '$(q "$sys")' WHERE name = 'RootFolder';
  UPDATE settings SET value = '$(q "$root/temp")' WHERE name = 'TempFolder';
  UPDATE paths SET path = '$(q "$sys")/' || path;"
sqlite3 "$sys/Common.sdf" "SELECT path FROM paths;" | while IFS= read -r p; do mkdir -p "$p"; done

for sql in "$src"/*/Repository.sql; do
  k=$(basename "$(dirname "$sql")")
  mkdir -p "$sys/$k"
  cp -R "$src/$k/." "$sys/$k/"
  rm -f "$sys/$k/Repository.sql" "$sys/$k/Repository.sdf"
  sqlite3 "$sys/$k/Repository.sdf" < "$sql"
  # my_print/マイプリント/<folder> for each node of print_directory.xml (one element a line)
  myprint=$(sqlite3 "$sys/Common.sdf" "SELECT path FROM paths WHERE kyoka_id = '$(q "$k")' AND name = 'my_print';")
  awk '/^[ \t]*<\// { n--; next }
       match($0, /Text="[^"]*"/) { s[++n] = substr($0, RSTART + 6, RLENGTH - 7); p = s[1];
         for (i = 2; i <= n; i++) p = p "/" s[i]; print p; if ($0 ~ /\/>[ \t]*$/) n-- }' \
    "$src/$k/print_directory.xml" | while IFS= read -r d; do mkdir -p "$myprint/$d"; done
done
