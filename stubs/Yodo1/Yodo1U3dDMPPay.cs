// Stand-in for the publisher SDK's Yodo1U3dDMPPay: a recharge request as analytics records it.
public class Yodo1U3dDMPPay
{
	public string OrderId;
	public string ProductId;
	public string ProductName;
	public double ProductPrice;
	public double Coin;
	public string CurrencyType;
	public Yodo1U3dConstants.PayType PayChannel;
}
