/*
 * Saves a Transform's local position, rotation, scale and tag after a count byte, and reads them
 * back in the same order onto a given or obtained Transform.
 */
using System;
using UnityEngine;

[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public sealed class ES2_Transform : ES2Type {

	public ES2_Transform() : base(typeof(Transform)) {
		key = 16;
	}

	public override void Write(object data, ES2Writer writer) {
		Transform component = (Transform)data;

		// Read uses this count to know how many values follow and maps each index to one property,
		// so the four writes below must keep this order.
		writer.writer.Write((byte)4);
		writer.Write(component.localPosition);
		writer.Write(component.localRotation);
		writer.Write(component.localScale);
		writer.writer.Write(component.tag);
	}

	public override object Read(ES2Reader reader) {
		Transform component = GetOrCreate<Transform>();
		Read(reader, component);
		return component;
	}

	public override void Read(ES2Reader reader, object c) {
		Transform component = (Transform)c;

		var property_count = reader.reader.ReadByte();
		for (int i = 0; i < property_count; i++)
		{
			switch (i)
			{
				case 0:
					var localPosition = reader.Read<Vector3>();
					// A position with any NaN or infinite component becomes Vector3.zero; rotation
					// and scale are not checked.
					if (Single.IsNaN(localPosition.x) || Single.IsInfinity(localPosition.x) || Single.IsNaN(localPosition.y) || Single.IsInfinity(localPosition.y) || Single.IsNaN(localPosition.z) || Single.IsInfinity(localPosition.z)) {
						localPosition = Vector3.zero;
					}
					component.localPosition = localPosition;
					break;

				case 1:
					component.localRotation = reader.Read<Quaternion>();
					break;

				case 2:
					component.localScale = reader.Read<Vector3>();
					break;

				case 3:
					component.tag = reader.reader.ReadString();
					break;

				default:
					// A count above four stops the read here, leaving any further data unread.
					return;
			}
		}
	}
}
