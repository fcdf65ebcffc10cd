/// <summary>
/// Health bar whose fill follows progress from OnHealthChanged; delta unused.
/// </summary>
public class HUDHealth : AObject
{
	public UVRotate healthBar;

	public void OnHealthChanged(float progress, float delta)
	{
		this.healthBar.progress = progress;
	}

	public void Show(bool flag)
	{
		this.show = flag;
	}
}
