using System.Linq.Expressions;

namespace StageExtension
{
	public static class ConsoleProDebugEx
	{
		/// <summary>
		/// The watch label is the name of the member that the caller's lambda reads, as in
		/// Watch(() =&gt; count); a null value is shown as empty text.
		/// </summary>
		public static void Watch<T>(Expression<System.Func<T>> invalue)

		{
			ConsoleProDebug.Watch (PropertyGet.GetPropertyName (invalue), System.Convert.ToString (invalue.Compile () ()));
		}
	}
}
