#!/usr/bin/env bash
# Builds the console and starts it against Azurite and the management stand-in on this machine.
set -euo pipefail
cd "$(dirname "$0")"
. stubs/services.sh
install_packages
dotnet build EasyAzure.slnx -c Release
trap stop_services EXIT
start_services

# Run folder: the program, a config pointing at the stand-ins, the seeded subscription and a
# management certificate (empty password) to add in the connect dialog.
APP=.run/app
mkdir -p "$APP"
cp -r LazybonesCloudConsole/bin/Release/net48/. "$APP/"
sed -e "s|key=\"ManagementURLPrefix\" value=\"\"|key=\"ManagementURLPrefix\" value=\"http://127.0.0.1:$MGMT_PORT\"|" \
    -e "s|</appSettings>|  <add key=\"StorageEndpoint\" value=\"http://127.0.0.1\" />\n  </appSettings>|" \
    LazybonesCloudConsole/App.config > "$APP/LazybonesCloudConsole.exe.config"
[ -f "$APP/Subscriptions.xml" ] || echo '<subscriptions><subscription name="Local stand-in" id="00000000-0000-0000-0000-000000000001"/></subscriptions>' > "$APP/Subscriptions.xml"
if [ ! -f "$APP/management.pfx" ]; then
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=Lazybones Management" -keyout "$APP/key.pem" -out "$APP/cert.pem" 2>/dev/null
    openssl pkcs12 -export -legacy -in "$APP/cert.pem" -inkey "$APP/key.pem" -out "$APP/management.pfx" -passout pass:
    rm -f "$APP/key.pem" "$APP/cert.pem"
fi
echo "Management certificate to add in the connect dialog: $(pwd)/$APP/management.pfx (no password)"

cd "$APP"
if [ -n "${DISPLAY:-}" ]; then
    MONO_IOMAP=all mono LazybonesCloudConsole.exe
else
    MONO_IOMAP=all xvfb-run -a -s "-screen 0 1280x1024x24" mono LazybonesCloudConsole.exe
fi
