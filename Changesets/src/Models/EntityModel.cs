/*
 * An empty model type that derives from a library base class and adds no members of its own.
 */
namespace Models
{
	public class EntityModel : __n3dfccd570d1a291ddc831e27.__nec504b34522760e604b05f78
	{
		public EntityModel()
		{}
	}
}
