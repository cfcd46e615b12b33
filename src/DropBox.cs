using UnityEngine;
using DranoDex;

/// <summary>
/// A supply box holding count of one arrow or item. The first living character to touch it gets
/// the content added to its own entry of the same ID, and the box leaves World.activeDrops and is
/// destroyed. A fake box (the Bomb item, see Controller.DeployBomb) carries content only as bait:
/// touching it makes it explode, damaging every character within explosionRadius.
/// </summary>
public class DropBox : MonoBehaviour
{
	public bool fakeBox;
	public float explosionRadius = 4;
	public float explosionDamage = 50;
	public GameObject explosionEffect;

	UIItem content;
	int count;
	bool opened;

	public void SetContent(UIItem item, int count)
	{
		content = item;
		this.count = count;
	}

	public UIItem GetContent()
	{
		return content;
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		Controller c = col.gameObject.GetComponentInParent<Controller>();
		// Opened once only, since a character touches with more than one collider.
		if (opened || !c || (c.Dead && c.curState != CharacterStates.Undead))
		{
			return;
		}
		opened = true;

		if (fakeBox)
		{
			Explode();
		}
		else
		{
			GiveContent(c);
		}

		if (World.globals)
		{
			World.globals.activeDrops.Remove(this);
		}
		Destroy(gameObject);
	}

	void GiveContent(Controller c)
	{
		if (content == null)
		{
			return;
		}

		UIItem own = c.GetItemByID(content.ID);
		ArrowInfo arrow = own as ArrowInfo;
		if (arrow != null)
		{
			arrow.Count += count;
		}
		ItemInfo item = own as ItemInfo;
		if (item != null)
		{
			item.Count += count;
		}

		// The HUD shows the current player's counts.
		if (World.globals && World.globals.hud && World.globals.currentPlayer == c)
		{
			World.globals.hud.UpdateItemCount(c.currentArrow);
			World.globals.hud.UpdateItemCount(c.currentItem);
			World.globals.hud.UpdateInventory();
		}
	}

	void Explode()
	{
		if (explosionEffect)
		{
			GameObject effect = Instantiate(explosionEffect);
			effect.transform.position = transform.position;
			Destroy(effect, 5f);
		}

		if (!World.globals)
		{
			return;
		}

		foreach (Controller c in World.globals.allPlayers)
		{
			if (c && (!c.Dead || c.curState == CharacterStates.Undead) &&
				Vector2.Distance(c.transform.position, transform.position) <= explosionRadius)
			{
				c.Damage(explosionDamage, DamageSource.EXPLOSION);
			}
		}
	}
}
