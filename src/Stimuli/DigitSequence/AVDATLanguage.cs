namespace AVDAT {
	/// <summary>The languages the digit recordings exist in; MAX means none chosen.</summary>
	public enum AVDATLanguage {
		English = 0,
		Spanish,
		MAX
	}
}
