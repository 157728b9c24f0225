#!/usr/bin/env bash
# Builds everything, then runs each test in a process of its own: as each start of the game on a device, each test
# starts with the game's statics fresh. Ends with the count of passed and failed tests.
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/Tests.csproj -nologo -v q || exit 1
passed=0; failed=0
for t in $(dotnet test tests/Tests.csproj --no-build -nologo --list-tests | sed -n '/The following Tests are available:/,$p' | tail -n +2); do
	if out=$(dotnet test tests/Tests.csproj --no-build -nologo --filter "FullyQualifiedName=$t" 2>&1); then
		echo "passed $t"; passed=$((passed + 1))
	else
		echo "$out" | grep -vE '^\[(Log|Warning)\]|^GameServer' | tail -40; echo "FAILED $t"; failed=$((failed + 1))
	fi
done
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ] && [ "$passed" -gt 0 ]
