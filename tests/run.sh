#!/usr/bin/env bash
# Builds both tools, then runs each job as a user would; the last line counts the checks.
set -u
cd "$(dirname "$0")/.."
for p in 001_SVNCode/SVNCode 002_ShortcutExtractor/ShortcutExtractor; do
	dotnet build $p.csproj -v q -nologo || exit 1
done
t=$(mktemp -d)
pass=0 fail=0
check () { if eval "$2"; then pass=$((pass + 1)); else fail=$((fail + 1)); echo "FAILED: $1"; fi; }

# A repository with one file, served by svnserve to the user ann, and an X server for the dialog
mkdir $t/src && echo "exported text" > $t/src/a.txt
svnadmin create $t/repo && svn import -q -m init $t/src file://$t/repo || exit 1
printf '[general]\nanon-access = none\nauth-access = read\npassword-db = passwd\n' > $t/repo/conf/svnserve.conf
printf '[users]\nann = se cret\n' > $t/repo/conf/passwd
port=$((20000 + RANDOM % 20000))
svnserve -d -r $t/repo --listen-host 127.0.0.1 --listen-port $port --pid-file $t/svn.pid || exit 1
d=90; while [ -e /tmp/.X$d-lock ]; do d=$((d + 1)); done
Xvfb :$d -nolisten tcp & xpid=$!
export DISPLAY=:$d
trap 'kill $(cat $t/svn.pid) $xpid; rm -rf $t' EXIT
sleep 1

svncode="timeout 60 mono 001_SVNCode/bin/Debug/net48/SVNCode.exe"
url=svn://127.0.0.1:$port/a.txt
# Answers the dialog: types what the user-name box lacks, Tab, the password and Return
login () {
	timeout 30 xdotool search --sync --onlyvisible --name "SVN login" windowfocus --sync >/dev/null; sleep 1
	xdotool type "${1:-}"; xdotool key Tab; xdotool type "se cret"; xdotool key Return
}

$svncode $url $t/4.txt ann "se cret"
check "4 arguments export" "cmp $t/4.txt $t/src/a.txt"
$svncode $url $t/2.txt & login ann; wait $!
check "2 arguments ask the login" "cmp $t/2.txt $t/src/a.txt"
$svncode $url $t/3.txt ann & login; wait $!
check "3 arguments ask the password" "cmp $t/3.txt $t/src/a.txt"
$svncode $url $t/wrong.txt ann wrong > $t/wrong.out; rc=$?
check "a wrong password fails with svn's error" "[ $rc = 1 ] && [ ! -e $t/wrong.txt ] && grep -q '^svn: E' $t/wrong.out"
out=$($svncode $url); rc=$?
check "1 argument prints the usage" "[ $rc = 1 ] && [[ '$out' == Usage:* ]]"

# listShortcuts on a folder with a shortcut, a file that is no link and a subfolder with another
csharp -e 'var w = new System.IO.StreamWriter ("'$t/rows'");
	System.Reflection.Assembly.LoadFrom ("002_ShortcutExtractor/bin/Debug/net48/ShortcutExtractor.exe").GetType ("ShortcutExtractor.ShortcutExtractor")
	.GetMethod ("listShortcuts", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
	.Invoke (null, new object[] { new System.IO.DirectoryInfo ("tests/shortcuts"), w }); w.Close ();' >/dev/null
printf '%s\t%s\t%s\t%s\t%s\n' "$PWD/tests/shortcuts/a.lnk" 'C:\Tools\a.exe' 'C:\Tools\a.ico,2' 'Tool A' '-x "b c"' \
	"$PWD/tests/shortcuts/sub/b.lnk" 'C:\b.exe' ,0 '' '' > $t/expected
check "listShortcuts writes a row per shortcut" "diff $t/expected $t/rows"

echo "$pass passed, $fail failed"
[ $fail = 0 ]
