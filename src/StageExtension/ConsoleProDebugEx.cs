using System.Linq.Expressions;

namespace StageExtension
{
	public static class ConsoleProDebugEx
	{
		/// <summary>
		/// The watch label is always "invalue", the captured parameter's name, whatever the caller
		/// passed; a null value throws on ToString.
		/// </summary>
		public static void Watch(object invalue)

		{
			ConsoleProDebug.Watch (PropertyGet.GetPropertyName (() => invalue), invalue.ToString ());
		}
	}
}
