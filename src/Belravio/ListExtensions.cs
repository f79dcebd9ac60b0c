using System.Collections.Generic;

namespace Belravio
{
	public static class ListExtensions
	{
		static readonly System.Random random = new System.Random();

		/// <summary>
		/// A random element of a non-empty list.
		/// </summary>
		public static T Random<T>(this IList<T> list)
		{
			return list[random.Next(list.Count)];
		}
	}
}
