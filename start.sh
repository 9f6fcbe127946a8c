#!/bin/bash
# Starts the SQL Server stand-in, fastcgi-mono-server4 and nginx, and stops them all on exit.
# Build first (dotnet build). Pages: http://127.0.0.1:8001/WebForm1.aspx up to 8004.
cd "$(dirname "$0")" && mkdir -p run
trap 'kill $(jobs -p) 2>/dev/null' EXIT
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll &
apps=""
for site in 001_GridViewExample 002_ChartingExample 003_DataMonitoring 004_MeasurementAPI; do
    apps="$apps,*:80${site:1:2}:/:$PWD/$site/src"
done
fastcgi-mono-server4 --socket=tcp:127.0.0.1:9000 --applications="${apps:1}" &
nginx -p "$PWD" -c host/nginx.conf -e stderr &
wait
