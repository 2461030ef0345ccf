#!/usr/bin/env bash
# Installs what is missing (Mono, Xvfb), builds the wizard and its tests, and runs the tests.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/install.sh
dotnet build tests/SetupWizard.Tests/SetupWizard.Tests.csproj -c Release -nologo -v q
runner="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
out=$(mktemp)
set +e
xvfb-run -a mono "$runner" tests/SetupWizard.Tests/bin/Release/net48/SetupWizard.Tests.dll -noshadow -noappdomain | tee "$out"
rc=${PIPESTATUS[0]}
set -e
sed -n 's/.*Total: \([0-9]*\), Errors: [0-9]*, Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3/p' "$out" |
	while read -r total failed skipped; do echo "xunit: $((total - failed - skipped)) passed, $failed failed, $skipped skipped"; done
rm -f "$out"
exit "$rc"
