// Stand-in for the Arabic text support library: turns Arabic letters into their joined
// presentation forms (isolated, final, initial, medial; lam-alef as one ligature) and reverses the
// text, so a left-to-right renderer shows it as Arabic reads.
using System.Text;

namespace ArabicSupport
{
	public static class ArabicFixer
	{
		// The letters in the order of their forms in U+FE80-U+FEF4, with how many forms each has:
		// 1 never joins, 2 joins only the letter before it, 4 joins on both sides.
		private const string Letters = "ءآأؤإئابةتثجحخدذرزسشصضطظعغفقكلمنهوىي";
		private const string FormCounts = "122224242444442222444444444444444224";
		private const string Alefs = "آأإا";

		public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
		{
			StringBuilder shaped = new StringBuilder();
			for (int i = 0; i < str.Length; i++)
			{
				char c = str[i];
				bool joinsBefore = i > 0 && Forms(str[i - 1]) == 4;
				if (!showTashkeel && c >= '\u064B' && c <= '\u0652') continue;
				if (useHinduNumbers && c >= '0' && c <= '9') c = (char)('\u0660' + c - '0');
				if (c == 'ل' && i + 1 < str.Length && Alefs.IndexOf(str[i + 1]) >= 0)
				{
					shaped.Append((char)(0xFEF5 + Alefs.IndexOf(str[++i]) * 2 + (joinsBefore ? 1 : 0)));
					continue;
				}
				int forms = Forms(c);
				if (forms == 0)
				{
					shaped.Append(c);
					continue;
				}
				bool joinsAfter = forms == 4 && i + 1 < str.Length && Forms(str[i + 1]) > 1;
				int form = forms == 1 ? 0 : (joinsBefore ? (joinsAfter ? 3 : 1) : (joinsAfter ? 2 : 0));
				shaped.Append((char)(FirstForm(c) + form));
			}
			char[] reversed = shaped.ToString().ToCharArray();
			System.Array.Reverse(reversed);
			return new string(reversed);
		}

		private static int Forms(char c)
		{
			int index = Letters.IndexOf(c);
			return index < 0 ? 0 : FormCounts[index] - '0';
		}

		private static int FirstForm(char c)
		{
			int code = 0xFE80;
			for (int i = 0; Letters[i] != c; i++) code += FormCounts[i] - '0';
			return code;
		}
	}
}
