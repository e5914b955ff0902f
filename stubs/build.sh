#!/usr/bin/env bash
# Builds the native stand-ins in stubs/native/ into stubs/out/ and writes stubs/out/mono.config:
# Mono's own configuration plus the dllmap entries that point the code's DllImport names at them.
# Run with MONO_CONFIG=stubs/out/mono.config (the README's commands do).
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
out="$here/out"
mkdir -p "$out"
maps=""
# native/libs.txt, one library a line: name : DllImport names : C sources : gcc flags
while IFS=: read -r lib names sources flags; do
  case "$lib" in ""|"#"*) continue ;; esac
  srcs=""
  for s in $sources; do srcs="$srcs $here/native/$s"; done
  gcc -shared -fPIC -O2 -o "$out/lib$lib.so" $srcs $flags
  for n in $names; do
    maps+="  <dllmap dll=\"i:$n\" target=\"$out/lib$lib.so\" os=\"!windows\"/>"$'\n'
  done
done < "$here/native/libs.txt"
sys=/etc/mono/config
# Our maps go after Mono's own: the later map wins, and Mono's config already maps kernel32.dll
# (to its CopyMemory helpers), which would otherwise hide DllImport("kernel32.dll").
{ grep -v '</configuration>' "$sys"; printf '%s' "$maps"; echo "</configuration>"; } > "$out/mono.config"
