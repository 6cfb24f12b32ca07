[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0"), System.Diagnostics.DebuggerNonUserCode]
internal sealed class ResourceAccessor
{
	private static System.Resources.ResourceManager resourceMan;

	private static System.Globalization.CultureInfo resourceCulture;

	internal ResourceAccessor()
	{
	}

	internal static System.Resources.ResourceManager GetResourceManager()
	{
		System.Resources.ResourceManager result;
		if (object.ReferenceEquals(ResourceAccessor.resourceMan, null))
		{
			System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager(StringTable.GetString(1283705518), typeof(ResourceAccessor).Assembly);
			ResourceAccessor.resourceMan = resourceManager;
			result = resourceManager;
		}
		else
		{
			result = ResourceAccessor.resourceMan;
		}
		return result;
	}

	internal static System.Globalization.CultureInfo GetCulture()
	{
		return ResourceAccessor.resourceCulture;
	}

	internal static void SetCulture(System.Globalization.CultureInfo value)
	{
		ResourceAccessor.resourceCulture = value;
	}
}
