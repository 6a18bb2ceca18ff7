#!/usr/bin/env bash
# Starts the program here, through the stand-in for Windows Vista/7 starting it (stubs/Launcher),
# in the stand-in Windows environment (stubs/winenv), on the current DISPLAY. USERPROFILE points
# at a folder holding AppData\Local\Microsoft\Windows\Themes (made if missing).
set -e
stubs="$(cd "$(dirname "$0")" && pwd)"
export USERPROFILE="${USERPROFILE:-$HOME/WindowsProfile}"
mkdir -p "$USERPROFILE/AppData/Local/Microsoft/Windows/Themes"
dotnet build -v q -nologo "$stubs/Launcher/Launcher.csproj" >/dev/null
exec "$stubs/winenv" mono "$stubs/Launcher/bin/Debug/net48/Launcher.exe"
