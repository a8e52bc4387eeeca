#!/usr/bin/env python3
"""Makes Resource.designer.cs from Resources/ with Debian's aapt, as the Android build does.

aapt takes lower-case file names only, so the resources are copied lower-cased, aapt writes R.java,
and each id is written back under the name of the original file (PushIcon.png -> Drawable.PushIcon).
Usage: resource_designer.py PROJECT_DIR OUT_DIR NAMESPACE
"""
import os, re, shutil, subprocess, sys

projeto, saida, namespace = sys.argv[1:4]
res = os.path.join(saida, 'res')
shutil.rmtree(res, ignore_errors=True)
nomes = {}
for pasta in sorted(os.listdir(os.path.join(projeto, 'Resources'))):
    origem = os.path.join(projeto, 'Resources', pasta)
    if not os.path.isdir(origem):
        continue
    os.makedirs(os.path.join(res, pasta))
    for arquivo in sorted(os.listdir(origem)):
        base = os.path.splitext(arquivo)[0]
        nomes[base.lower()] = base
        shutil.copy(os.path.join(origem, arquivo), os.path.join(res, pasta, arquivo.lower()))

gen = os.path.join(saida, 'gen')
os.makedirs(gen, exist_ok=True)
subprocess.run(['aapt', 'package', '-f', '-m', '-J', gen, '-M', os.path.join(projeto, 'Properties', 'AndroidManifest.xml'),
                '-S', res, '-I', '/usr/share/android-framework-res/framework-res.apk'], check=True)
r_java = [os.path.join(d, f) for d, _, fs in os.walk(gen) for f in fs if f == 'R.java'][0]

linhas = [f'namespace {namespace}', '{', '    public partial class Resource', '    {']
for classe, corpo in re.findall(r'public static final class (\w+) \{(.*?)\n    \}', open(r_java).read(), re.S):
    campos = re.findall(r'public static final int (\w+)=(0x[0-9a-f]+);', corpo)
    if campos:
        linhas += [f'        public partial class {classe[0].upper() + classe[1:]}', '        {']
        linhas += [f'            public const int {nomes.get(n, n)} = {v};' for n, v in campos]
        linhas += ['        }']
linhas += ['    }', '}', '']
open(os.path.join(saida, 'Resource.designer.cs'), 'w').write('\n'.join(linhas))
