/*
 * Completes the class with its class id and accessors that resolve stored ids through the
 * database. Each accessor returns null when its field has no value.
 */
namespace NotIfc.Ifc4x3Add2
{
	public partial class IfcMaterialProfile : IfcMaterialDefinition, IMaterialProfile
	{
		public override IfcClassId ClassId() => IfcClassId.IfcMaterialProfile;

		public string GetName => Name.HasValue ? Database.GetString(Name.Value) : null;
		public string GetDescription => Description.HasValue ? Database.GetString(Description.Value) : null;
		public string GetCategory => Category.HasValue ? Database.GetString(Category.Value) : null;
		/// <summary>
		/// The as cast also yields null when the referenced object is not an IMaterial.
		/// </summary>
		public IMaterial GetMaterial => Material.HasValue ? Database.GetObject(Material.Value) as IMaterial : null;
		public int? GetPriority => Priority.HasValue ? Priority.Value : default(int?);
	}
}
