// Stand-in for Easy Save 3's ES3 (values kept as JSON in one file under Application.persistentDataPath).
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public static class ES3
{
	static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

	static string FilePath => Path.Combine(Application.persistentDataPath, "SaveFile.es3");

	// Read fresh on every call, so values survive a restart of the host.
	static JsonObject Read() => File.Exists(FilePath) ? JsonNode.Parse(File.ReadAllText(FilePath)).AsObject() : new JsonObject();

	public static void Save<T>(string key, T value)
	{
		JsonObject data = Read();
		data[key] = JsonSerializer.SerializeToNode(value, Options);
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(FilePath, data.ToJsonString());
	}

	// A missing key gives back the very defaultValue object passed in.
	public static T Load<T>(string key, T defaultValue) =>
		Read().TryGetPropertyValue(key, out JsonNode node) ? node.Deserialize<T>(Options) : defaultValue;
}
