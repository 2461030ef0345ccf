#!/usr/bin/env bash
# Installs Debian's Mono (to run the net48 build) and Xvfb (a display for the forms) when missing.
set -euo pipefail
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null || ! command -v xauth >/dev/null; then
	export DEBIAN_FRONTEND=noninteractive
	apt-get update -q
	apt-get install -y -q mono-complete xvfb xauth
fi
