/*
 * Serializable wrapper around one list of strings, a row of LevelDO.level.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class LevelRowDO {

	public List<string> row;
}
