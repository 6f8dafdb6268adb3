using System.Collections.Generic;
using System.IO;

/// <summary>
/// The word list: the lower-case a-z words of three letters or more in Debian's wamerican list.
/// Words are handed out in upper case, as the letter tiles show them; lookups ignore case.
/// </summary>
public class WordDictionary {
	private const string WORD_LIST_PATH = "/usr/share/dict/words";
	private const int MIN_WORD_LENGTH = 3;
	private const int STARTING_WORD_SIZE = 5;

	private static WordDictionary ins;

	private HashSet<string> words = new HashSet<string>();
	private Dictionary<int, List<WordEntry>> entriesBySize = new Dictionary<int, List<WordEntry>>();
	private List<WordEntry> startingEntries = new List<WordEntry>();

	public static WordDictionary Instance {
		get {
			if (ins == null) {
				ins = new WordDictionary();
			}
			return ins;
		}
	}

	/// <summary>
	/// Starting words are the easiest words of the first board's size: those of least difficulty.
	/// </summary>
	private WordDictionary() {
		int easiest = int.MaxValue;
		foreach (string line in File.ReadLines(WORD_LIST_PATH)) {
			if (line.Length < MIN_WORD_LENGTH || !IsLowerCaseWord(line) || !words.Add(line)) {
				continue;
			}
			string word = line.ToUpperInvariant();
			int difficulty = 0;
			foreach (char letter in word) {
				difficulty += GlobalReferences.GetLetterPointValue(letter.ToString());
			}
			WordEntry entry = new WordEntry(word, word.Length, difficulty);
			if (!entriesBySize.ContainsKey(entry._size)) {
				entriesBySize[entry._size] = new List<WordEntry>();
			}
			entriesBySize[entry._size].Add(entry);
			if (entry._size == STARTING_WORD_SIZE && difficulty < easiest) {
				easiest = difficulty;
			}
		}
		foreach (WordEntry entry in entriesBySize[STARTING_WORD_SIZE]) {
			if (entry._difficulty == easiest) {
				startingEntries.Add(entry);
			}
		}
	}

	private static bool IsLowerCaseWord(string line) {
		foreach (char letter in line) {
			if (letter < 'a' || letter > 'z') {
				return false;
			}
		}
		return true;
	}

	public bool DoesWordExist(string word) {
		return words.Contains(word.ToLowerInvariant());
	}

	public WordEntry GrabStartingWordEntry() {
		return startingEntries[UnityEngine.Random.Range(0, startingEntries.Count)];
	}

	/// <summary>
	/// A random word with as many letters as the board has tiles.
	/// </summary>
	public WordEntry GrabNewWordEntry(int size) {
		List<WordEntry> entries = entriesBySize[size];
		return entries[UnityEngine.Random.Range(0, entries.Count)];
	}

	/// <summary>
	/// The word's letters in a random order, different from the word unless all its letters are
	/// the same.
	/// </summary>
	public string ShuffleWord(string word) {
		if (word.Length == 0 || word.Trim(word[0]).Length == 0) {
			return word;
		}
		char[] letters = word.ToCharArray();
		string shuffled = word;
		while (shuffled == word) {
			for (int i = letters.Length - 1; i > 0; i--) {
				int j = UnityEngine.Random.Range(0, i + 1);
				char letter = letters[i];
				letters[i] = letters[j];
				letters[j] = letter;
			}
			shuffled = new string(letters);
		}
		return shuffled;
	}
}
