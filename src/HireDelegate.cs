/// <summary>
/// Raised by LabourMarketTab after a candidate has been hired.
/// </summary>
public delegate void HireDelegate();
