using LitJson;

/// <summary>
/// The save the game keeps: the progress written as JSON (Saves reads it back).
/// </summary>
public class Progress : ProgressAbstract
{
	static Progress()
	{
		JsonMapper.RegisterExporter<pint>((value, writer) => writer.Write(value.GetValue()));
	}

	public override string Serialize()
	{
		return JsonMapper.ToJson(this);
	}
}
