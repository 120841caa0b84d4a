namespace JALVOTIA.Core {
	/// <summary>
	/// The service that translates input from peripheral devices for the tasks. Tasks only name it
	/// (ChegssTask imports it as Translation); none of its members is called in this build.
	/// </summary>
	public static class GlobalPeripheralTranslationService {
	}
}
