/// <summary>
/// A word of the dictionary, in upper case, with its letter count and its difficulty (the sum of
/// its letters' point values).
/// </summary>
public class WordEntry {
	public string _word;
	public int _size;
	public int _difficulty;

	public WordEntry(string word, int size, int difficulty) {
		_word = word;
		_size = size;
		_difficulty = difficulty;
	}
}
