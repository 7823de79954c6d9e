/*
 * Starts NRMS's map download check and map loading; callers then wait for NRMS's IsDownloadOK or
 * IsLoadMapOK.
 */
public class GameMgr
{
	public static readonly GameMgr Inst = new GameMgr();

	public void CheckDownload(string iMapName)
	{
		NRMS.Inst.StartCoroutine(NRMS.Inst.CheckDownload(iMapName));
	}

	public void LoadMap(string iMapName)
	{
		NRMS.Inst.StartCoroutine(NRMS.Inst.LoadMap(iMapName));
	}
}
