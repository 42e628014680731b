/// <summary>
/// Forwards each commanded event of a consoleForm to a native console's handleCommand.
/// </summary>
class formEvent {
	unsafe console* reciever;
	public unsafe formEvent(console* toSendTo, consoleForm toGetFrom) {
		this.reciever = toSendTo;
		toGetFrom.commanded += passEvent;
	}

	public unsafe void passEvent() {
		reciever->handleCommand();
	}
}
