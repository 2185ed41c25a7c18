/// <summary>
/// Card for one mafia service set in the inspector, reading availability, text and price from the
/// service and the mafia state. Confirming buys the service. Every service except Threaten then
/// shows a message with the bought service's time as HH:mm; Threaten just goes back.
/// </summary>
public class MafiaServiceCard : ServiceCardBase
{
	[UnityEngine.SerializeField]
	private MafiaServices Service;

	protected override bool IsAvailable
	{
		get
		{
			return GameManager.State.Mafia.CanBuyService(Service);
		}
	}

	protected override string Title
	{
		get
		{
			return Service.GetTitle();
		}
	}

	protected override string Description
	{
		get
		{
			return Service.GetDescription();
		}
	}

	protected override int Price
	{
		get
		{
			return Service.GetPrice();
		}
	}

	protected override void OnYesClicked()
	{
		MafiaBoughtService mafiaBoughtService = GameManager.State.Mafia.BuyService(Service);
		if (Service != MafiaServices.Threaten)
		{
			ShowMessage(string.Format(TextDatabase.GetLocalizedText("MafiaTrapBoughtMessage"), mafiaBoughtService.Date.ToString("HH:mm")));
		}
		else
		{
			GoBack();
		}
	}
}
