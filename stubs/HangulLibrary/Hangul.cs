// Stand-in for the Hangul input library: the two-set keyboard automaton. Each Input takes one key as
// the two-set layout names it (r = ㄱ, k = ㅏ, ...) and rewrites the text so that its last syllable
// holds what is being composed: compound vowels and finals join, and a final consonant moves on to
// start the next syllable when a vowel follows.
namespace HangulLibrary
{
	public class Hangul
	{
		private const string Keys = "rRseEfaqQtTdwWczxvgkoiOjpuPhynbml";
		private const string Jamo = "ㄱㄲㄴㄷㄸㄹㅁㅂㅃㅅㅆㅇㅈㅉㅊㅋㅌㅍㅎㅏㅐㅑㅒㅓㅔㅕㅖㅗㅛㅜㅠㅡㅣ";
		private const string Initials = "ㄱㄲㄴㄷㄸㄹㅁㅂㅃㅅㅆㅇㅈㅉㅊㅋㅌㅍㅎ";
		private const string Medials = "ㅏㅐㅑㅒㅓㅔㅕㅖㅗㅘㅙㅚㅛㅜㅝㅞㅟㅠㅡㅢㅣ";
		private const string Finals = " ㄱㄲㄳㄴㄵㄶㄷㄹㄺㄻㄼㄽㄾㄿㅀㅁㅂㅄㅅㅆㅇㅈㅊㅋㅌㅍㅎ";
		// Triples: two jamo and the compound they make.
		private const string Compounds = "ㅗㅏㅘㅗㅐㅙㅗㅣㅚㅜㅓㅝㅜㅔㅞㅜㅣㅟㅡㅣㅢㄱㅅㄳㄴㅈㄵㄴㅎㄶㄹㄱㄺㄹㅁㄻㄹㅂㄼㄹㅅㄽㄹㅌㄾㄹㅍㄿㄹㅎㅀㅂㅅㅄ";

		private char _initial;
		private char _medial;
		private char _final;

		public void InitState()
		{
			_initial = _medial = _final = '\0';
		}

		public void Input(ref string text, char key)
		{
			int index = Keys.IndexOf(key);
			if (index < 0) return;
			char jamo = Jamo[index];
			string done = (_initial != '\0' || _medial != '\0') ? text.Substring(0, text.Length - 1) : text;

			if (index >= Initials.Length)
			{
				if (_final != '\0')
				{
					char kept = '\0', moved = _final;
					for (int i = 2; i < Compounds.Length; i += 3)
					{
						if (Compounds[i] == _final)
						{
							kept = Compounds[i - 2];
							moved = Compounds[i - 1];
						}
					}
					_final = kept;
					done += Compose();
					InitState();
					_initial = moved;
					_medial = jamo;
				}
				else if (_medial != '\0' && Combine(_medial, jamo) != '\0')
				{
					_medial = Combine(_medial, jamo);
				}
				else if (_medial != '\0')
				{
					done += Compose();
					InitState();
					_medial = jamo;
				}
				else
				{
					_medial = jamo;
				}
			}
			else if (_initial != '\0' && _medial != '\0' && _final == '\0' && Finals.IndexOf(jamo) > 0)
			{
				_final = jamo;
			}
			else if (_final != '\0' && Combine(_final, jamo) != '\0')
			{
				_final = Combine(_final, jamo);
			}
			else
			{
				done += Compose();
				InitState();
				_initial = jamo;
			}
			text = done + Compose();
		}

		private static char Combine(char first, char second)
		{
			for (int i = 0; i < Compounds.Length; i += 3)
			{
				if (Compounds[i] == first && Compounds[i + 1] == second) return Compounds[i + 2];
			}
			return '\0';
		}

		private string Compose()
		{
			if (_initial != '\0' && _medial != '\0')
			{
				int final = _final == '\0' ? 0 : Finals.IndexOf(_final);
				return ((char)(0xAC00 + (Initials.IndexOf(_initial) * 21 + Medials.IndexOf(_medial)) * 28 + final)).ToString();
			}
			return (_initial != '\0' ? _initial.ToString() : string.Empty) + (_medial != '\0' ? _medial.ToString() : string.Empty);
		}
	}
}
