/*
 * Declares a datastore that exposes a GameDb and per-type models, and saves them to disk, reads
 * them back as XML strings and deletes them.
 */
using Soltador.ButtonFlip;
using UnityEngine;

public interface IOGDatastore
{
	bool LogEnabled { get; set; }

	void Init();

	GameDb db { get; }

	object GetModel<T>() where T : class, new();
	void SaveModelToDisk<T>();
	void SaveAllModelsToDisk();
	void SaveDbToDisk();

	string ReadModelFromDiskAsXmlString<T>() where T : class;
	string ReadAllModelsFromDiskAsXmlString();

	void DeleteAllModelsFromDisk();
	void DeleteModelFromDisk<T>() where T : class;
}
