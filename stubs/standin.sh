#!/bin/sh
# Stand-in for the vendors' Setup.exe and the cameras' capture applications, which can't be had
# here: it prints one line with its own path and the arguments it got, and exits 0.
echo "$0${*:+ $*}"
