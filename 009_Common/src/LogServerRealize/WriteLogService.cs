namespace LogServerRealize
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Text;
	using Thrift;
	using Thrift.Collections;
	using Thrift.Protocol;
	using Thrift.Transport;

	public partial class WriteLogService {
		public interface ISync {
			void WriteLog(string json);
		}

		public class Client : IDisposable, WriteLogService.Iface, WriteLogService.ISync {
			public Client(TProtocol prot) : this(prot, prot)
			{
			}

			protected TProtocol iprot_;
			protected TProtocol oprot_;
			protected int seqid_;

			public Client(TProtocol iprot, TProtocol oprot)
			{
				iprot_ = iprot;
				oprot_ = oprot;
			}

			public TProtocol InputProtocol
			{
				get { return iprot_; }
			}

			public TProtocol OutputProtocol
			{
				get { return oprot_; }
			}

			#region " IDisposable Support "
			private bool _IsDisposed;

			// IDisposable
			public void Dispose()
			{
				Dispose(true);
			}
			#endregion

			
			public void WriteLog(string json)
			{
				send_WriteLog(json);
				recv_WriteLog();
			}

			public void send_WriteLog(string json)
			{
				oprot_.WriteMessageBegin(new TMessage("WriteLog", TMessageType.Call, seqid_));
				WriteLog_args args = new WriteLog_args();
				args.Json = json;
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				oprot_.Transport.Flush();
			}

			public void recv_WriteLog()
			{
				TMessage msg = iprot_.ReadMessageBegin();
				if (msg.Type == TMessageType.Exception) {
					TApplicationException x = TApplicationException.Read(iprot_);
					iprot_.ReadMessageEnd();
					throw x;
				}
				WriteLog_result result = new WriteLog_result();
				result.Read(iprot_);
				iprot_.ReadMessageEnd();
				return;
			}
			protected virtual void Dispose(bool disposing)
			{
				if (!_IsDisposed)
				{
					if (disposing)
					{
						if (iprot_ != null)
						{
							((IDisposable)iprot_).Dispose();
						}
						if (oprot_ != null)
						{
							((IDisposable)oprot_).Dispose();
						}
					}
				}
				_IsDisposed = true;
			}

		}
		public class Processor : TProcessor {
			public Processor(ISync iface)
			{
				iface_ = iface;
				processMap_["WriteLog"] = WriteLog_Process;
			}

			protected delegate void ProcessFunction(int seqid, TProtocol iprot, TProtocol oprot);
			private ISync iface_;
			protected Dictionary<string, ProcessFunction> processMap_ = new Dictionary<string, ProcessFunction>();

			public bool Process(TProtocol iprot, TProtocol oprot)
			{
				try
				{
					TMessage msg = iprot.ReadMessageBegin();
					ProcessFunction fn;
					processMap_.TryGetValue(msg.Name, out fn);
					if (fn == null) {
						TProtocolUtil.Skip(iprot, TType.Struct);
						iprot.ReadMessageEnd();
						TApplicationException x = new TApplicationException (TApplicationException.ExceptionType.UnknownMethod, "Invalid method name: '" + msg.Name + "'");
						oprot.WriteMessageBegin(new TMessage(msg.Name, TMessageType.Exception, msg.SeqID));
						x.Write(oprot);
						oprot.WriteMessageEnd();
						oprot.Transport.Flush();
						return true;
					}
					fn( msg.SeqID, iprot, oprot);
				} catch (IOException) {
					return false;
				}
				return true;
			}

			public void WriteLog_Process(int seqid, TProtocol iprot, TProtocol oprot)
			{
				WriteLog_args args = new WriteLog_args();
				args.Read(iprot);
				iprot.ReadMessageEnd();
				WriteLog_result result = new WriteLog_result();
				try {
					iface_.WriteLog(args.Json);
					oprot.WriteMessageBegin(new TMessage("WriteLog", TMessageType.Reply, seqid)); 
					result.Write(oprot);
				} catch (TTransportException) {
					throw;
				} catch (Exception ex) {
					Console.Error.WriteLine("Error occurred in processor:");
					Console.Error.WriteLine(ex.ToString());
					TApplicationException x = new TApplicationException (TApplicationException.ExceptionType.InternalError," Internal error.");
					oprot.WriteMessageBegin(new TMessage("WriteLog", TMessageType.Exception, seqid));
					x.Write(oprot);
				}
				oprot.WriteMessageEnd();
				oprot.Transport.Flush();
			}

		}


		#if !SILVERLIGHT
		[Serializable]
		#endif
		public class WriteLog_args : TBase
		{
			private string _json;

			public Isset __isset;
			#if !SILVERLIGHT
			[Serializable]
			#endif
			public struct Isset {
				public bool json;
			}

			public string Json
			{
				get
				{
					return _json;
				}
				set
				{
					__isset.json = true;
					this._json = value;
				}
			}

			#region TBase.Read and TBase.Write Methods

			public void Read (TProtocol iprot)
			{
				iprot.IncrementRecursionDepth();
				try
				{
					TField field;
					iprot.ReadStructBegin();
					while (true)
					{
						field = iprot.ReadFieldBegin();
						if (field.Type == TType.Stop) { 
							break;
						}
						switch (field.ID)
						{
							case 1:
								if (field.Type == TType.String) {
									Json = iprot.ReadString();
								} else { 
									TProtocolUtil.Skip(iprot, field.Type);
								}
								break;
							default: 
								TProtocolUtil.Skip(iprot, field.Type);
								break;
						}
						iprot.ReadFieldEnd();
					}
					iprot.ReadStructEnd();
				}
				finally
				{
					iprot.DecrementRecursionDepth();
				}
			}

			public void Write(TProtocol oprot) {
				oprot.IncrementRecursionDepth();
				try
				{
					TStruct struc = new TStruct("WriteLog_args");
					oprot.WriteStructBegin(struc);
					TField field = new TField();
					if (Json != null && __isset.json) {
						field.Name = "json";
						field.Type = TType.String;
						field.ID = 1;
						oprot.WriteFieldBegin(field);
						oprot.WriteString(Json);
						oprot.WriteFieldEnd();
					}
					oprot.WriteFieldStop();
					oprot.WriteStructEnd();
				}
				finally
				{
					oprot.DecrementRecursionDepth();
				}
			}

			#endregion

			public override string ToString() {
				StringBuilder __sb = new StringBuilder("WriteLog_args(");
				bool __first = true;
				if (Json != null && __isset.json) {
					if(!__first) { __sb.Append(", "); }
					__first = false;
					__sb.Append("Json: ");
					__sb.Append(Json);
				}
				__sb.Append(")");
				return __sb.ToString();
			}

		}


		#if !SILVERLIGHT
		[Serializable]
		#endif
		public class WriteLog_result : TBase
		{

			#region TBase.Read and TBase.Write Methods

			public void Read (TProtocol iprot)
			{
				iprot.IncrementRecursionDepth();
				try
				{
					TField field;
					iprot.ReadStructBegin();
					while (true)
					{
						field = iprot.ReadFieldBegin();
						if (field.Type == TType.Stop) { 
							break;
						}
						switch (field.ID)
						{
							default: 
								TProtocolUtil.Skip(iprot, field.Type);
								break;
						}
						iprot.ReadFieldEnd();
					}
					iprot.ReadStructEnd();
				}
				finally
				{
					iprot.DecrementRecursionDepth();
				}
			}

			public void Write(TProtocol oprot) {
				oprot.IncrementRecursionDepth();
				try
				{
					TStruct struc = new TStruct("WriteLog_result");
					oprot.WriteStructBegin(struc);

					oprot.WriteFieldStop();
					oprot.WriteStructEnd();
				}
				finally
				{
					oprot.DecrementRecursionDepth();
				}
			}

			#endregion

			public override string ToString() {
				StringBuilder __sb = new StringBuilder("WriteLog_result(");

				__sb.Append(")");
				return __sb.ToString();
			}

		}

	}
}
