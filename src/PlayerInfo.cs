/// <summary>
/// Holds a player's cell code, current grid row and column, and previous cell.
/// </summary>
public class PlayerInfo {

	public string code;
	public int x;
	public int y;

	public int beforeX;
	public int beforeY;
}
