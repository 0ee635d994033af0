#!/usr/bin/env python3
"""Stand-in for the release process that makes installer packages, which is not here.

Writes a package wm_dalnotro_N.bin from NAME=FILE pairs, in the format both decompressors read:
a UInt16 entry count, then for each entry a UInt16 name length, the name in UTF-16 code units,
an Int64 byte length and the bytes, all little-endian.
Usage: makebin.py OUT.bin NAME=FILE [NAME=FILE ...]
"""
import struct, sys

entries = [arg.split("=", 1) for arg in sys.argv[2:]]
with open(sys.argv[1], "wb") as out:
    out.write(struct.pack("<H", len(entries)))
    for name, path in entries:
        data = open(path, "rb").read()
        code = name.encode("utf-16-le")
        out.write(struct.pack("<H", len(code) // 2) + code + struct.pack("<q", len(data)) + data)
