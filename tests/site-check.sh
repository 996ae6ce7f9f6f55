#!/bin/bash
# Starts the site with the README's start command, requests each page and callback once, fails on an
# error status or an ASP.NET error page, and stops the site.
cd "$(dirname "$0")/.."
bash run.sh start || { bash run.sh stop; exit 1; }
BASE=http://127.0.0.1:8080
fail=0; n=0
check() {  # check METHOD PATH [DATA]
    n=$((n+1))
    local out code
    if [ "$1" = POST ]; then
        code=$(curl -s -o /tmp/site-check.out -w '%{http_code}' -b /tmp/site-check.jar -c /tmp/site-check.jar --data "$3" "$BASE$2")
    else
        code=$(curl -s -o /tmp/site-check.out -w '%{http_code}' -b /tmp/site-check.jar -c /tmp/site-check.jar "$BASE$2")
    fi
    if [ "$code" -ge 400 ] || grep -q 'Server Error in\|Exception Details\|<title>Error' /tmp/site-check.out; then
        echo "FAIL $1 $2 -> $code"; grep -m3 -o 'Exception Details[^<]*\|Description: [^<]*' /tmp/site-check.out; fail=$((fail+1))
    fi
}
rm -f /tmp/site-check.jar
while read -r method path data; do
    [ -z "$method" ] || [ "${method:0:1}" = "#" ] || check "$method" "$path" "$data"
done < tests/site-pages.txt
bash run.sh stop
echo "site-check: $((n-fail)) passed, $fail failed"
[ "$fail" -eq 0 ]
