using System;
using System.Collections.Generic;

[Serializable]
public class LanguageDO {

	public string tutorial;
	// one text a level, read at level - 1
	public List<string> introduction;
}
