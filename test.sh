#!/bin/sh
set -e
dotnet build -v q src/C#/TestGifImage
mono src/C#/TestGifImage/bin/Debug/net48/TestGifImage.exe | grep -qx 100x100
[ "$(identify -format '%wx%h\n' Out.gif | grep -cx 100x100)" = 36 ]
identify -verbose Out.gif | grep -q 'Iterations: 0'
h=$(identify -verbose 'Out.gif[20]' | sed -n '/Histogram:/,/Colormap/p')
for c in FFFFFF 0000FF FF0000 FFBF00; do echo "$h" | grep -q "#$c"; done
echo '1 passed, 0 failed'
