using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Reads a table from a text resource: the first line names the columns, each further line is a
/// row, handed on as a dictionary from column name to value.
/// </summary>
public class CSVReader : Immortal<CSVReader> {

	public void ReadNew(string path, Action<List<Dictionary<string, object>>> result){
		List<Dictionary<string, object>> data = new List<Dictionary<string, object>>();
		TextAsset asset = Resources.Load<TextAsset>(path);
		string[] lines = asset.text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
		string[] header = lines[0].Split(',');
		for (int i = 1; i < lines.Length; i++) {
			string[] values = lines[i].Split(',');
			Dictionary<string, object> row = new Dictionary<string, object>();
			for (int j = 0; j < header.Length && j < values.Length; j++) {
				row[header[j].Trim()] = values[j].Trim();
			}
			data.Add(row);
		}
		result(data);
	}
}
