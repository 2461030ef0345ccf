#!/usr/bin/env bash
# Builds the wizard and starts it with the sample setupwizard.xml beside the exe; the arguments
# (/server, /noserver) are handed on. Without a display it runs under xvfb-run.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/install.sh
dotnet build src/SetupWizard/SetupWizard.csproj -c Release -nologo -v q
cd src/SetupWizard/bin/Release/net48
if [ -n "${DISPLAY:-}" ]; then
	exec mono SetupWizard.exe "$@"
else
	exec xvfb-run -a -s "-screen 0 1024x768x24" mono SetupWizard.exe "$@"
fi
