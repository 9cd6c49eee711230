#!/usr/bin/env python3
"""Recomputes build/pending.props: the first commit's (and new) game files that don't compile yet.

Builds Game/Game.csproj with every file in, drops each file that has an error, and repeats
until the rest builds. Game.csproj leaves out the files listed in pending.props.
Run from anywhere in the checkout: python3 build/pending.py
"""
import os, re, subprocess, sys

top = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
props = os.path.join(top, "build", "pending.props")
proj = os.path.join(top, "Game", "Game.csproj")
# files that stay out of the build for good (a second copy of a class): see README
OUT = set(re.findall(r'Remove="\.\./(.*?)"', open(os.path.join(top, "Game", "Game.csproj")).read()))
ERR = re.compile(r"^(.*?\.cs)\(\d+,\d+\): error (CS\d+)", re.M)

def write(pending):
    lines = ['<Project>', '  <!-- written by build/pending.py: files that do not compile yet -->', '  <ItemGroup>']
    for p in sorted(pending):
        lines.append('    <Compile Remove="../%s" />' % p)
    lines += ['  </ItemGroup>', '</Project>', '']
    with open(props, "w") as f:
        f.write("\n".join(lines))

def build():
    r = subprocess.run(["dotnet", "build", proj, "-nologo", "-v:q", "-clp:NoSummary;ErrorsOnly",
                        "-p:IgnorePending=false"], capture_output=True, text=True, cwd=top)
    out = r.stdout + r.stderr
    bad = set()
    for m in ERR.finditer(out):
        path = os.path.relpath(os.path.normpath(m.group(1).strip()), top).replace(os.sep, "/")
        bad.add(path)
    if r.returncode != 0 and not bad:
        sys.stderr.write(out)
        sys.exit("build failed outside the game's files")
    return bad

def count():
    first = subprocess.run(["git", "rev-list", "--max-parents=0", "HEAD"], capture_output=True, text=True, cwd=top).stdout.split()[-1]
    files = subprocess.run(["git", "ls-tree", "-r", "--name-only", first], capture_output=True, text=True, cwd=top).stdout.split("\n")
    files = [f for f in files if f.endswith(".cs")]
    listed = set(re.findall(r'Remove="\.\./(.*?)"', open(props).read())) if os.path.exists(props) else set()
    ok = [f for f in files if f not in listed and f not in OUT]
    print("%d of the first commit's %d files compile" % (len(ok), len(files)))

if "--count" in sys.argv:
    count()
    sys.exit(0)

pending = set()
write(pending)
rnd = 0
while True:
    rnd += 1
    bad = build()
    bad = {b for b in bad if not b.startswith("..")}
    if not bad:
        break
    outside = {b for b in bad if not (b.startswith("001_GameSDKQUARIZO/") or b.startswith("002_UILogic/"))}
    if outside:
        sys.exit("errors outside the game's files: %s" % ", ".join(sorted(outside)))
    pending |= bad
    write(pending)
    print("round %d: %d more files out, %d pending" % (rnd, len(bad), len(pending)), flush=True)
print("pending: %d files" % len(pending))
count()
