#!/usr/bin/env bash
# Sets up this machine for the program and its tests: Mono, Xvfb on :99, Ghostscript, antiword,
# xdotool (the tests press the dialogs' keys with it), and CUPS with the CUPS-PDF printer "PDF" as
# the default printer. CUPS-PDF stands in for a real printer: what is printed lands as a PDF in
# $HOME/PDF.
set -e
packages="mono-complete xvfb xauth cups printer-driver-cups-pdf ghostscript antiword fonts-dejavu-core xdotool"
if ! dpkg -s $packages >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $packages
fi
# A server that was just stopped can stay a zombie for a moment, and pgrep counts it: so each
# round starts again whichever server is not running, and zombies (state Z) don't count.
for i in $(seq 40); do
    pgrep -x -r D,R,S cupsd >/dev/null || cupsd || true
    pgrep -x -r D,R,S Xvfb >/dev/null || (Xvfb :99 -screen 0 1280x1024x24 >/dev/null 2>&1 &)
    lpstat -r 2>/dev/null | grep -q "is running" && DISPLAY=:99 xdotool getdisplaygeometry >/dev/null 2>&1 && break
    sleep 0.5
done
lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -v cups-pdf:/ -E -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd
lpadmin -d PDF
