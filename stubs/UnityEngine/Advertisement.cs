// Stand-in for an advertising SDK: showing an advert only reports it.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static void Show()
		{
			Engine.Log("[advert] advert shown");
		}
	}
}
