/// <summary>
/// Area table: param[area] for areas 0 to 20; area 20 is the tutorial.
/// </summary>
public class AreaData
{
	public class Param
	{
		public string AreaThumnail;
		public string Title;
	}

	public Param[] param;

	public AreaData()
	{
		param = new Param[21];
		for (int i = 0; i < param.Length; i++)
		{
			param[i] = new Param();
			param[i].AreaThumnail = string.Format("area_{0:00}", i);
			param[i].Title = (i == 20) ? "チュートリアル" : "エリア " + (i + 1);
		}
	}
}
