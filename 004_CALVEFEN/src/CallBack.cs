/// <summary>
/// Told whether the server accepted a request.
/// </summary>
public delegate void CallBack(bool result);
