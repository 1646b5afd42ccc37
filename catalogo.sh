#!/usr/bin/env bash
# Starts the catalogue stand-in (Python's own http.server serving stubs/catalogo on 127.0.0.1:8360),
# runs the command given, then stops the server. An already running one is left to serve.
cd "$(dirname "$0")"
python3 -m http.server 8360 --bind 127.0.0.1 --directory stubs/catalogo >/dev/null 2>&1 &
servidor=$!
trap 'kill $servidor 2>/dev/null' EXIT
for _ in $(seq 50); do python3 -c 'import socket; socket.create_connection(("127.0.0.1", 8360), 1)' 2>/dev/null && break; sleep 0.1; done
"$@"
