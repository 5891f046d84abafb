using System.Reflection;

public static class ObjectCopier
{
	static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
	
	/// <summary>
	/// Returns a new object with the same field values (a shallow copy).
	/// </summary>
	public static T cloneField<T>(T source)
	{
		return (T)memberwiseClone.Invoke(source, null);
	}
}
