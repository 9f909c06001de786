#pragma warning disable 1591

namespace NovaSmartPhone.Android
{
	
	public partial class Resource : _Microsoft.Android.Resource.Designer.ResourceConstant
	{
		public Resource()
		{
		}
	}
}
#pragma warning restore 1591
