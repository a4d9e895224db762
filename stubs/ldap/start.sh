#!/usr/bin/env bash
# Starts the Active Directory stand-in: slapd on ldap://127.0.0.1:3890 with a fresh database
# loaded from seed.ldif. Stop it with stop.sh. LDAP_STUB_DIR sets where its files go.
set -euo pipefail
stubs=$(cd "$(dirname "$0")" && pwd)
dir=${LDAP_STUB_DIR:-/tmp/ad_tool_ldap}
"$stubs/stop.sh"
rm -rf "$dir"
mkdir -p "$dir/db"
sed -e "s|@DIR@|$dir|g" -e "s|@STUBS@|$stubs|g" "$stubs/slapd.conf" > "$dir/slapd.conf"
slapadd -f "$dir/slapd.conf" -l "$stubs/seed.ldif"
slapd -f "$dir/slapd.conf" -h "ldap://127.0.0.1:3890/"
for i in $(seq 50); do
    ldapsearch -x -H ldap://127.0.0.1:3890 -b dc=example,dc=com -s base >/dev/null 2>&1 && exit 0
    sleep 0.2
done
echo "slapd did not start" >&2
exit 1
