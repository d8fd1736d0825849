/*
 * Lists every public static field and property of OGConstant, read by reflection, as "Name=[ value
 * ]" lines.
 */
using System.Collections;
using System.Reflection;
using System.Text;

public static class OGConstantUtil
{
	/// <summary>
	/// Every public static member of OGConstant with its value; arrays and lists are joined.
	/// </summary>
	public static string PrintOGConstant()
	{
		StringBuilder text = new StringBuilder("[OGConstant] Values:\n\n");
		foreach (MemberInfo member in typeof(OGConstant).GetMembers(BindingFlags.Public | BindingFlags.Static))
		{
			object value;
			if (member is FieldInfo)
			{
				value = ((FieldInfo) member).GetValue(null);
			}
			else if (member is PropertyInfo)
			{
				value = ((PropertyInfo) member).GetValue(null);
			}
			else
			{
				// Methods and other member kinds are skipped.
				continue;
			}

			// Strings are enumerable, so they are excluded here and printed whole.
			if (value is IEnumerable && !(value is string))
			{
				StringBuilder items = new StringBuilder();
				foreach (object item in (IEnumerable) value)
				{
					// A list such as {5, 10, 20} becomes "5, 10, 20".
					items.Append(items.Length == 0 ? "" : ", ").Append(item);
				}
				value = items;
			}
			text.AppendFormat("{0}=[ {1} ]\n", member.Name, value);
		}
		return text.ToString();
	}
}
