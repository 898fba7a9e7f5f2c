/// <summary>
/// Adds one to the count for each bypass burn that passes three optional filters: the player
/// category list, the interaction category list and the burn source category. An empty list or
/// empty string means no restriction. The handler is attached on enable and detached on disable.
/// </summary>
public class Challenge_BurnOnBypass : Challenge_Count
{
	[System.Serializable]
	public class BurnRequirements
	{
		public string[] playerCategories;
		public string[] interactionCategories;
		public string burnCategory;
	}
	
	public BurnRequirements burnRequirements;

	void OnBurned(Player player, InteractionTrigger interaction, string burnSourceCategory)
	{
		if (burnRequirements.playerCategories.Length > 0 && !ListUtils.Contains<string>(burnRequirements.playerCategories, player.category))
		{
			return;
		}
		
		if (burnRequirements.interactionCategories.Length > 0 && !ListUtils.Contains<string>(burnRequirements.interactionCategories, interaction.category))
		{
			return;
		}
		
		if (!string.IsNullOrEmpty(burnRequirements.burnCategory) && burnRequirements.burnCategory != burnSourceCategory)
		{
			return;
		}
		
		IncrementCount(1);
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		BurnOnBypass.BurnedOnBypass += OnBurned;
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		BurnOnBypass.BurnedOnBypass -= OnBurned;
	}
}
