#!/bin/sh
# Stands in for MercuryCOM.exe, the helper program (COM server) of the Mercury scales' drivers that
# the scale set-up server (DalvaDex) starts from "Third Party Drivers/Syretec/" under JalreTia's working
# folder; the real one can't be had here. Put in place as that MercuryCOM.exe (executable), it notes
# each start in MercuryCOM.started beside itself and exits.
date >> "$(dirname "$0")/MercuryCOM.started"
