using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests.Answers
{
    /// <summary>
    /// Every GSocket.SendMsg site of the game's source, its two numbers worked out as the compiler
    /// does (literals, casts, constants and enum members of the game): no two requests written
    /// differently go out as one (main, sub).
    /// </summary>
    public class RequestNumberTests
    {
        /// <summary>
        /// UI002_Main asks the team menu with the literal 7-6 and a TeamMemberSys kind byte, as
        /// TeamMemberSys.TEAM_MSG/TEAM_SUB do: the code itself gives them one pair.
        /// </summary>
        private static readonly int[] Shared = { 7 * 256 + 6 };

        [Fact]
        public void NoTwoRequestsShareAPair()
        {
            Dictionary<int, HashSet<string>> pairs = new Dictionary<int, HashSet<string>>();
            int sites = 0;
            foreach (string file in Directory.EnumerateFiles(Path.Combine(Root(), "002_UILogic", "src"), "*.cs", SearchOption.AllDirectories))
            {
                string text = File.ReadAllText(file);
                string owner = Path.GetFileName(file).Split('.')[0];
                foreach (Match call in Regex.Matches(text, @"GSocket\.SendMsg\s*\("))
                {
                    string[] args = Arguments(text, call.Index + call.Length);
                    string main, sub;
                    int? mainNo = Evaluate(args[0], owner, out main);
                    int? subNo = Evaluate(args[1], owner, out sub);
                    if (mainNo == null || subNo == null)
                    {
                        continue;   // a number passed in (RoleCountSys.SendWords' sub)
                    }
                    int pair = mainNo.Value * 256 + subNo.Value;
                    if (!pairs.ContainsKey(pair))
                    {
                        pairs[pair] = new HashSet<string>();
                    }
                    pairs[pair].Add(main + "/" + sub);
                    sites++;
                }
            }

            Assert.True(sites > 250);
            string[] clashes = pairs.Where(p => p.Value.Count > 1 && !Shared.Contains(p.Key))
                .Select(p => string.Format("{0}-{1}: {2}", p.Key / 256, p.Key % 256, string.Join(", ", p.Value))).ToArray();
            Assert.Empty(clashes);
        }

        private static string Root()
        {
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Game.sln")))
            {
                dir = dir.Parent;
            }
            return dir.FullName;
        }

        /// <summary>The call's first two arguments, from just after its opening bracket.</summary>
        private static string[] Arguments(string text, int start)
        {
            List<string> args = new List<string>();
            int depth = 0, from = start;
            for (int i = start; args.Count < 2; i++)
            {
                char c = text[i];
                if (c == '(') depth++;
                else if (c == ')' && depth-- == 0 || c == ',' && depth == 0)
                {
                    args.Add(text.Substring(from, i - from).Trim());
                    from = i + 1;
                }
            }
            return args.ToArray();
        }

        /// <summary>
        /// The value of a number expression, and the name it is written with (a literal is its value,
        /// so 0x08 and 8 are one); null when it is not a constant.
        /// </summary>
        private static int? Evaluate(string expr, string owner, out string name)
        {
            expr = Regex.Replace(expr, @"\s", string.Empty);
            expr = Regex.Replace(expr, @"^(\((int|byte|short|ushort|sbyte)\))+", string.Empty);
            name = expr;
            if (Regex.IsMatch(expr, @"^0x[0-9A-Fa-f]+$"))
            {
                name = Convert.ToInt32(expr, 16).ToString();
                return int.Parse(name);
            }
            if (Regex.IsMatch(expr, @"^\d+$"))
            {
                return int.Parse(expr);
            }
            int dot = expr.LastIndexOf('.');
            string typeName = dot < 0 ? owner : expr.Substring(0, dot);
            Type type = FindType(typeName);
            FieldInfo field = type == null ? null : type.GetField(expr.Substring(dot + 1), BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            if (field == null || !(field.IsLiteral || type.IsEnum))
            {
                return null;
            }
            name = type.FullName + "." + field.Name;
            return Convert.ToInt32(field.GetValue(null));
        }

        private static Type FindType(string name)
        {
            Assembly game = typeof(GSocket).Assembly;
            return game.GetType(name) ?? game.GetTypes().FirstOrDefault(t => t.FullName.Replace('+', '.') == name || t.FullName.EndsWith("." + name) && t.FullName.Replace('+', '.').EndsWith(name));
        }
    }
}
