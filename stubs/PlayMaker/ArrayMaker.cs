// Stand-in for the ArrayMaker add-on's collection proxies (the add-on is not available here).
using System.Collections;
using UnityEngine;

public abstract class PlayMakerCollectionProxy : MonoBehaviour
{
	public string referenceName = "";
}

public class PlayMakerArrayListProxy : PlayMakerCollectionProxy
{
	public ArrayList arrayList = new ArrayList();
}

public class PlayMakerHashTableProxy : PlayMakerCollectionProxy
{
	public Hashtable hashTable = new Hashtable();
}
