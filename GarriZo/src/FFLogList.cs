/*
 * Collects file paths, each paired with its FFResult, in the order they are added.
 */
using System.Collections.Generic;

namespace GarriZo
{
	public class FFLogList : List<KeyValuePair<string, FFResult>>
	{
		public void AddResult(string path, FFResult result)
		{
			base.Add(new KeyValuePair<string, FFResult>(path, result));
		}
	}
}
