#!/usr/bin/env bash
# Runs the given command against the SQL Server stand-in (stubs/SqlServer) holding the schema and the sample user;
# NTLM_USER_FILE serves gss-ntlmssp, the stand-in for the Windows sign-in.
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
