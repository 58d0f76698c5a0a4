#!/usr/bin/env bash
# Starts pelraRo against the stand-in radio: two socat pty pairs (radio CAT port, one virtual port),
# the modem-lines shim, the stand-in radio, then pelraRo. Stops what it started when pelraRo ends.
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
work=$(mktemp -d /tmp/pelraRo.XXXXXX)
dotnet build "$root/pelraRo.sln" -v q -nologo
gcc -shared -fPIC -o "$work/libmodemlines.so" "$root/stubs/ModemLines/modemlines.c" -ldl

socat -d -d pty,raw,echo=0,link="$work/radio" pty,raw,echo=0,link="$work/cat" 2> "$work/socat-radio.log" &
socat_radio=$!
socat -d -d pty,raw,echo=0,link="$work/vsp-pelraRo" pty,raw,echo=0,link="$work/vsp-external" 2> "$work/socat-vsp.log" &
socat_vsp=$!
trap 'kill $socat_radio $socat_vsp ${standin:-} 2>/dev/null || true' EXIT
until [ "$(grep -l "starting data transfer loop" "$work"/socat-*.log 2>/dev/null | wc -l)" = 2 ]; do sleep 0.1; done
# The external program's end is held open, so that a program opening and closing it does not end socat.
exec 3<> "$work/vsp-external"
dotnet "$root/stubs/RadioStandIn/bin/Debug/net10.0/RadioStandIn.dll" "$work/radio" > "$work/radio.log" 2>&1 & standin=$!

# The user's configuration (the shipped template on a first start) points at the ptys.
mkdir -p "$HOME/Documents/IXRINOR/pelraRo"
config="$HOME/Documents/IXRINOR/pelraRo/configV2.xml"
[ -e "$config" ] || cp "$root/AvaloniapelraRo/src/configV2.xml" "$config"
python3 - "$config" "$(readlink -f "$work/cat")" "$(readlink -f "$work/vsp-pelraRo")" <<'PY'
import sys, xml.etree.ElementTree as ET
path, radio, vsp = sys.argv[1:]
tree = ET.parse(path, ET.XMLParser(target=ET.TreeBuilder(insert_comments=True)))
tree.find('.//RadioPort/PortName').text = radio
port = tree.find('.//VirtualPort')
port.find('PortName').text, port.find('Enabled').text = vsp, 'true'
tree.write(path, xml_declaration=True, encoding='utf-8')
PY
echo "Stand-in radio log: $work/radio.log"
echo "External program end of the virtual port: $(readlink -f "$work/vsp-external")"
LD_PRELOAD="$work/libmodemlines.so" dotnet "$root/AvaloniapelraRo/bin/Debug/net10.0/pelraRo.dll" "$@"
