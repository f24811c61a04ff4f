/// <summary>
/// Stores DeviceUniqueIdentifier.Get() in the shared field GlobalSetup.deviceID.
/// </summary>
public static class CommonScript
{
	public static void SetDeviceID()
	{
		GlobalSetup.deviceID = DeviceUniqueIdentifier.Get();
	}
}
