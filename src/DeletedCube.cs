/// <summary>
/// Plain record of two ints i and j, a cube number and code.
/// </summary>
public class DeletedCube {

	public int i;
	public int j;
	public int cubeNumber;
	public string cubeCode;
}
