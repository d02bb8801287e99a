#!/bin/bash
# Serves the site on http://127.0.0.1:8080/ with FreeRADIUS, fastcgi-mono-server4 and nginx; stops all three when it ends.
cd "$(dirname "$0")" && make || exit 1
T=$(mktemp -d) && chmod 755 $T
ln -s $PWD/src/PasswordsDotNet $T/site
cp -a /etc/freeradius/3.0 $T/raddb
sed -i '1i alice Cleartext-Password := "wonderland"' $T/raddb/mods-config/files/authorize
freeradius -f -d $T/raddb -l stdout & P1=$!
fastcgi-mono-server4 /applications=/:$T/site /socket=tcp:127.0.0.1:9000 & P2=$!
nginx -p $T/ -c $PWD/nginx.conf -e stderr & P3=$!
trap 'kill $P1 $P2 $P3; rm -rf $T' EXIT
trap exit INT TERM
wait
