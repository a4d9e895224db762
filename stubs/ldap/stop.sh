#!/usr/bin/env bash
# Stops the Active Directory stand-in started by start.sh.
dir=${LDAP_STUB_DIR:-/tmp/ad_tool_ldap}
if [ -f "$dir/slapd.pid" ]; then
    pid=$(cat "$dir/slapd.pid")
    kill "$pid" 2>/dev/null || true
    for i in $(seq 100); do kill -0 "$pid" 2>/dev/null || break; sleep 0.1; done
fi
