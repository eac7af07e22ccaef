// Stand-in for the App42 cloud SDK (com.shephertz.app42.paas.sdk.csharp): its storage service as a small document store
// in memory, answering on the main thread a frame after the call. The store goes with the world (Engine.Reset empties it).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;
using UnityEngine;

namespace com.shephertz.app42.paas.sdk.csharp
{
	public interface App42CallBack
	{
		void OnSuccess(object response);
		void OnException(Exception e);
	}

	public class App42Response
	{
		public override string ToString() { return "App42Response success"; }
	}

	public class ServiceAPI
	{
		/// <summary>
		/// This stub ignores both keys. The real ServiceAPI uses them to sign its requests to the
		/// App42 service.
		/// </summary>
		public ServiceAPI(string apiKey, string secretKey) { }
		public storage.StorageService BuildStorageService() { return new storage.StorageService(); }
	}
}

namespace com.shephertz.app42.paas.sdk.csharp.social { }
namespace com.shephertz.app42.paas.sdk.csharp.user { }
namespace App42Unity { }

namespace com.shephertz.app42.paas.sdk.csharp.storage
{
	public enum Operator { EQUALS }

	/// <summary>A condition on one top-level field of a document: its value equals the given one.</summary>
	public class Query
	{
		internal string m_key;
		internal object m_value;

		internal bool Matches(string json)
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				JsonElement field;
				return doc.RootElement.TryGetProperty(m_key, out field)
					&& field.ToString() == Convert.ToString(m_value, CultureInfo.InvariantCulture);
			}
		}
	}

	public static class QueryBuilder
	{
		public static Query Build(string key, object value, Operator op) { return new Query { m_key = key, m_value = value }; }
	}

	public class Storage
	{
		public class JSONDocument
		{
			readonly string m_docId, m_json, m_updatedAt;
			internal JSONDocument(string docId, string json)
			{
				m_docId = docId;
				m_json = json;
				m_updatedAt = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture);
			}
			public string GetDocId() { return m_docId; }
			public string GetJsonDoc() { return m_json; }
			public string GetUpdatedAt() { return m_updatedAt; }
		}

		readonly List<JSONDocument> m_docs;
		internal Storage(List<JSONDocument> docs) { m_docs = docs; }
		public IList<JSONDocument> GetJsonDocList() { return m_docs; }
		public override string ToString()
		{
			StringBuilder text = new StringBuilder("Storage " + m_docs.Count + " document(s)");
			foreach (JSONDocument doc in m_docs) text.Append(" " + doc.GetDocId() + ":" + doc.GetJsonDoc());
			return text.ToString();
		}
	}

	public class StorageService
	{
		public void InsertJSONDocument(string dbName, string collectionName, string json, App42CallBack callBack)
		{
			Storage.JSONDocument doc = new Storage.JSONDocument(Guid.NewGuid().ToString("N"), json);
			StorageHost.Collection(dbName, collectionName).Add(doc);
			StorageHost.Answer(callBack, new Storage(new List<Storage.JSONDocument> { doc }), null);
		}

		public void FindDocumentsByQuery(string dbName, string collectionName, Query query, App42CallBack callBack)
		{
			List<Storage.JSONDocument> found = StorageHost.Collection(dbName, collectionName).FindAll(d => query.Matches(d.GetJsonDoc()));
			StorageHost.Answer(callBack, new Storage(found), null);
		}

		/// <summary>Replaces the whole document; its updated-at time is now.</summary>
		public void UpdateDocumentByDocId(string dbName, string collectionName, string docId, string json, App42CallBack callBack)
		{
			List<Storage.JSONDocument> docs = StorageHost.Collection(dbName, collectionName);
			int index = docs.FindIndex(d => d.GetDocId() == docId);
			if (index < 0)
			{
				StorageHost.Answer(callBack, null, "No document with id " + docId);
				return;
			}
			docs[index] = new Storage.JSONDocument(docId, json);
			StorageHost.Answer(callBack, new Storage(new List<Storage.JSONDocument> { docs[index] }), null);
		}

		public void DeleteDocumentById(string dbName, string collectionName, string docId, App42CallBack callBack)
		{
			bool removed = StorageHost.Collection(dbName, collectionName).RemoveAll(d => d.GetDocId() == docId) > 0;
			StorageHost.Answer(callBack, removed ? new App42Response() : null, "No document with id " + docId);
		}
	}

	/// <summary>Holds the collections and delivers the answers; one per world, kept across scene loads.</summary>
	class StorageHost : MonoBehaviour
	{
		static StorageHost s_host;
		readonly Dictionary<string, List<Storage.JSONDocument>> m_collections = new Dictionary<string, List<Storage.JSONDocument>>();

		static StorageHost Get()
		{
			if (s_host == null)
			{
				GameObject go = new GameObject("App42Storage");
				DontDestroyOnLoad(go);
				s_host = go.AddComponent<StorageHost>();
			}
			return s_host;
		}

		internal static List<Storage.JSONDocument> Collection(string dbName, string collectionName)
		{
			List<Storage.JSONDocument> docs;
			if (!Get().m_collections.TryGetValue(dbName + "/" + collectionName, out docs))
			{
				docs = new List<Storage.JSONDocument>();
				Get().m_collections[dbName + "/" + collectionName] = docs;
			}
			return docs;
		}

		/// <summary>Calls back on the next frame: OnSuccess with the response, or OnException when there is none.</summary>
		internal static void Answer(App42CallBack callBack, object response, string error)
		{
			Get().StartCoroutine(Deliver(callBack, response, error));
		}

		static IEnumerator Deliver(App42CallBack callBack, object response, string error)
		{
			yield return null;
			if (response != null)
			{
				callBack.OnSuccess(response);
			}
			else
			{
				callBack.OnException(new Exception(error));
			}
		}
	}
}
