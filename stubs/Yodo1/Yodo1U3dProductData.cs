// Stand-in for the publisher SDK's Yodo1U3dProductData: a product or order the billing side reports.
public class Yodo1U3dProductData
{
	public string ProductId;
	public string OrderId;
	public double Price;
}
