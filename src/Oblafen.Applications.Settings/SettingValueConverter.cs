using System;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Oblafen.Applications.Settings;

/// <summary>
/// Reads entries shaped as a type name followed by a value. The property order matters because the
/// reader advances by position, not by property name.
/// </summary>
public class SettingValueConverter : JsonConverter<SettingValue>
{
	private readonly Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();

    public static string RemoveLastPartOfString(string input)
    {
		int lastIndex = input.LastIndexOf('.');

		if (lastIndex != -1)
		{
			return input.Substring(0, lastIndex);
		}
		else
		{
			return input;
		}
	}

    public override SettingValue? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
	{
		string? type = null;
        SettingValue? result = null;
        if (reader.TokenType == JsonTokenType.StartObject)
		{
            // The reads move to the first property name, then to its string value, which is the
            // type name.
            reader.Read(); 
			reader.Read();  // get setting type name
			type = reader.GetString();
			// Moves past the second property name onto the value token.
			reader.Read();
			reader.Read();  // get setting value

			var valueType = GetTypeFromString(type);

			if (valueType != null)
			{
				result = DeserializeObject(ref reader, valueType, options);
			}
			else
			{
				// An unknown type keeps its raw JSON, so the entry is written back unchanged and
				// the rest of the file still loads.
				result = new SettingValue(type ?? string.Empty, JsonElement.ParseValue(ref reader));
			}

			
		}
		// Consumes the closing EndObject token of the entry.
		reader.Read();
		return result ?? throw new InvalidOperationException("Unable to deserialize setting.");
	}

	public override void Write(Utf8JsonWriter writer, SettingValue value, JsonSerializerOptions options)
	{
		// Passing null options skips this converter, so there is no recursion, and the runtime
		// type of the SettingValue is serialized.
		JsonSerializer.Serialize<object>(writer, value, (JsonSerializerOptions?)null);
	}

	private static SettingValue? DeserializeObject(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options)
	{
		var result = JsonSerializer.Deserialize(ref reader, type, options);
		if (result is not null && !string.IsNullOrWhiteSpace(type.FullName))
		{
			return new SettingValue(type.FullName, result);
		}

		return null;
	}

	/// <summary>
	/// An assembly named by the type's namespace is loaded when it is not loaded yet.
	/// </summary>
	private static Assembly? Load(string assemblyName)
	{
		try
		{
			return Assembly.Load(assemblyName);
		}
		catch (Exception)
		{
			// Not found or not loadable: the type is looked for elsewhere.
			return null;
		}
	}

	private Type? GetTypeFromString(string? type)
    {
		if (string.IsNullOrWhiteSpace(type))
		{
			return null;
		}

		var result = Type.GetType(type);

		if (result is not null)
        {
			return result;
        }

		var assemblyString = type;
		Assembly? assembly = null;
		while (assembly is null)
		{
			var previousAssemblyString = assemblyString;
			assemblyString = RemoveLastPartOfString(assemblyString);
            // Stops once no dot remains, so the loop always ends.
            if (assemblyString == previousAssemblyString)
            {
				break;
            }
			assembly = assemblies.FirstOrDefault(s => s.GetName().Name == assemblyString) ?? Load(assemblyString);
		}

		// A type whose namespace names no assembly (System.Windows.Visibility lives in
		// PresentationCore) is looked up in every loaded assembly.
		return assembly?.GetType(type) ?? AppDomain.CurrentDomain.GetAssemblies().Select(s => s.GetType(type)).FirstOrDefault(t => t is not null);
	}
}
