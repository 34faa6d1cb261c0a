#!/usr/bin/env bash
# Installs and starts, on Debian as root, what the build, tests and examples need: Mono, Xvfb,
# the ISO-8859-1 locale that stands in for the Windows code page, and a PDF printer as default.
set -euo pipefail
export DEBIAN_FRONTEND=noninteractive
apt-get update
apt-get install -y --no-install-recommends mono-complete xvfb xauth cups printer-driver-cups-pdf poppler-utils locales
localedef -i en_US -f ISO-8859-1 en_US.ISO-8859-1
pgrep -x cupsd >/dev/null || cupsd
for i in $(seq 30); do lpstat -r >/dev/null 2>&1 && break; sleep 1; done
lpadmin -p PDF -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
lpadmin -d PDF
