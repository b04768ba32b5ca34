/*
 * A serializable record type that keeps its library base's constructors and overrides two factory
 * hooks, so that instances created or copied through the base come back as ChangesetRecord. It
 * also adds two user commands to a command collection the caller passes in, each with a caption, a
 * command name and an embedded icon.
 */
namespace Changesets
{
	using System;
	using System.Runtime.Serialization;
	using VCLib.Entities;

	[Serializable]
	public class ChangesetRecord : __n56d89abb4d1f1d01627603ac.__nfec7806dd1285673f4dcb7b1
	{
		public ChangesetRecord() : base()
		{}

		protected ChangesetRecord(string DataName) : base(DataName)
		{}

		protected ChangesetRecord(__nb22cb92a81eebf0798832c86.a9ffa55cbfee40969e1aa9b2fb0e93a6 od, __n03e1d9dac2266e3add769ef0.__n6483437813e894fda3bd398c apartment, object pkValue) : base(od, apartment, pkValue) {}

		protected ChangesetRecord(SerializationInfo info, StreamingContext context) : base(info, context) {}

		/// <summary>
		/// Returns a ChangesetRecord built from the same three values, so records the base
		/// constructs keep this subclass.
		/// </summary>
		protected override __na958f3cba9bd86a1e31bf5e3.f061bb15840b4eeab5f0cca94424415c CreateInstance(__nb22cb92a81eebf0798832c86.a9ffa55cbfee40969e1aa9b2fb0e93a6 od, __n03e1d9dac2266e3add769ef0.__n6483437813e894fda3bd398c apartment, object pkValue) {
			return new ChangesetRecord(od, apartment, pkValue);
		}

		/// <summary>
		/// The copy is made through the data-name constructor, using a value derived from this
		/// record.
		/// </summary>
		protected override __na958f3cba9bd86a1e31bf5e3.f061bb15840b4eeab5f0cca94424415c CreateCopy() {
			return new ChangesetRecord(k.bj.b5f79d4aafa14863b7684bc20594ef68(this));
		}

		/// <summary>
		/// Only the commands collection is used here; target, mode and options are not read.
		/// </summary>
		public override void AddCommands(b20f4e5d375747b9acb9c290e70498fb.__n98a0415e9bf074057835bfa8 commands, __na958f3cba9bd86a1e31bf5e3.f061bb15840b4eeab5f0cca94424415c target, string mode, f6fd243b49394dd8b7d3f8ef8e61a147.ce80787a4ca44d17a19f60d297a215bc options) {
			__n43db78b29bab1834c62cb829.__n2b48b95f7140b75954dfd4d1 command = new __n43db78b29bab1834c62cb829.__n2b48b95f7140b75954dfd4d1("Просмотр изменений", "ShowChangesetDetails");
			k.br.f0ec161e46ed4600b1e4a286fd511c0e(command, true);
			k.a4c5a507a38241b5ace3065e2a0ef230.rw(command, true);
			k.e81d8c9f05fa47ab86a6a93b2d03ed4f.cbe8955e24374ab6bd837064153ecb1f(commands, command, "FIAS.Client", "FIAS.Client.Resources.ViewChanges.ico");
			command = new __n43db78b29bab1834c62cb829.__n2b48b95f7140b75954dfd4d1("Открыть форму объекта", "ShowHistoryForm");
			k.br.f0ec161e46ed4600b1e4a286fd511c0e(command, true);
			k.e81d8c9f05fa47ab86a6a93b2d03ed4f.cbe8955e24374ab6bd837064153ecb1f(commands, command, "VCLib.Client", "VCLib.Client.DbControls.Icons.Properties.ico");
		}
	}
}
