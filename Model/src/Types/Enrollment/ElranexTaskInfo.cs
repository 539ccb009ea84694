/*
 * Task entry attached to an application, naming an assembly and a CLR type by string, and giving a
 * task type name, an enabled flag and an execution context.
 */
using System;
using System.Runtime.Serialization;

namespace Model.Types.Enrollment {
	[DataContract(Namespace = "http://mobienrollment.example/schemas")]
	public class ElranexTaskInfo {
		[DataMember(Name = "Name")] public string Name { get; set; }
		[DataMember(Name = "ID")] public Guid ID { get; set; }
		[DataMember(Name = "AssemblyName")] public string AssemblyName { get; set; }
		/// <summary>
		/// The type name is only stored as text; nothing here loads or checks it.
		/// </summary>
		[DataMember(Name = "ClrType")] public string ClrType { get; set; }
		/// <summary>
		/// Links the task to its owning ElranexApplicationInfo by ID.
		/// </summary>
		[DataMember] public Guid ElranexApplicationId { get; set; }
		/// <summary>
		/// These members and ElranexApplicationId use default DataMember names, so each property
		/// name is its wire name, and renaming a property changes the contract.
		/// </summary>
		[DataMember] public string TaskTypeName { get; set; }
		[DataMember] public bool Enabled { get; set; }
		[DataMember] public string ExecutionContext { get; set; }
	}
}
