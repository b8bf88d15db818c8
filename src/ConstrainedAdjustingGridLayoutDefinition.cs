using System;
using System.ComponentModel;
using Zenlelio.WELVIREL.NGPS.Element;
using Zenlelio.WELVIREL.PiWeb.Common.Util;
using Zenlelio.WELVIREL.PiWeb.PropertyGrid;
using Zenlelio.WELVIREL.PiWeb.Serialization.Xml;
using Zenlelio.WELVIREL.Globals;

namespace Zenlelio.WELVIREL.NGPS.Layout
{
	[Browsable(false)]
	public class ConstrainedAdjustingGridLayoutDefinition : AdjustingGridLayoutDefinition
	{
		private LayoutConstraint _Constraint;

		/// <summary>
		/// Defaults to three items, horizontal, with no size constraint.
		/// </summary>
		public ConstrainedAdjustingGridLayoutDefinition()
			: this(3, LayoutOrientation.Horizontal, LayoutConstraint.None)
		{
			
		}

		public ConstrainedAdjustingGridLayoutDefinition(int items, LayoutOrientation direction, LayoutConstraint constraint)
			: base(items, direction)
		{
			_Constraint = constraint;
		}

		[Browsable(false)]
		public LayoutConstraint Constraint
		{
			get
			{
				return _Constraint;
			}
			set
			{
				// Setting the same value again raises no Changed notification.
				if (_Constraint == value)
				{
					return;
				}

				_Constraint = value;
				OnChanged("Constraint");
			}
		}

		/// <summary>
		/// Gets the actual type of the layout handler.
		/// </summary>
		public override Type LayoutType => typeof (ConstrainedAdjustingGridLayoutHandler);

		/// <summary>
		///   Serializes the element or layout definition to the specified <paramref name="node" />.
		/// </summary>
		/// <param name="node"> The node to which the element data are written. </param>
		public override void Serialize(IWritableNode node)
		{
			base.Serialize(node);
			// Written under the element name "Constrain", not "Constraint"; Deserialize matches
			// the same name, so renaming one side alone drops the saved value on load.
			node.WriteEnumElement("Constrain", Constraint);
		}

		/// <summary>
		///   Deserializes this element definition from the specified <paramref name="node" />.
		/// </summary>
		/// <param name="node"> The node containing the element data. </param>
		/// <returns> <c>true</c> if the element data could be deserialized; otherwise <c>false</c> </returns>
		public override bool Deserialize(IReadableNode node)
		{
			// The base class gets the first chance at every node; only nodes it does not recognise
			// fall through to the constraint check.
			if (base.Deserialize(node))
			{
				return true;
			}

			if (node.Name == "Constrain")
			{
				// Assigns the field directly, so loading raises no Changed notification.
				_Constraint = node.ReadEnumElement<LayoutConstraint>();
				return true;
			}

			return false;
		}
	}
}
