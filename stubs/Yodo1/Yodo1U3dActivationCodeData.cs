// Stand-in for the publisher SDK's Yodo1U3dActivationCodeData: the answer to an activation (redeem) code check.
public class Yodo1U3dActivationCodeData
{
}
