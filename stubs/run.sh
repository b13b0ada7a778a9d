#!/usr/bin/env bash
# Runs a command against the SQL Server stand-in (stubs/SqlServer); NTLM_USER_FILE serves gss-ntlmssp.
stubs=$(dirname "$0")
dotnet build "$stubs/SqlServer" -nologo -v q || exit 1
dotnet "$stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll" "$stubs/../src/Schema.sql" "$stubs/users.sql" &
server=$!
trap 'kill $server; rm -f "$NTLM_USER_FILE"' EXIT
until (: >/dev/tcp/127.0.0.1/1433) 2>/dev/null
do
    kill -0 $server || exit 1
    sleep 0.2
done
export NTLM_USER_FILE=$(mktemp)
echo "WORKGROUP:user:password" >"$NTLM_USER_FILE"
"$@"
