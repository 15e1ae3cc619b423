/// <summary>
/// Billing module choice: None, Google, or one of four other stores.
/// </summary>
public enum IAPModuleType
{
	None,
	Google,
	Nstore,
	Olleh,
	Tstore,
	Uplus,
}
