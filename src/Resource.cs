/*
 * Updates Android resource id values once, before the nested Style class is first used.
 */
using Android.Runtime;

namespace telrero
{
    public partial class Resource
	{
		
		public partial class Style
		{
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style()
			{
			}
		}
	}
}
