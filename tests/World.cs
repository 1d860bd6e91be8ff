using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

// the scripts share static state: the Context, the engine's objects and Time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// each test starts with a fresh controller and wind in the one Context
public class World
{
	/// <summary>
	/// The one shared Context, so the resets in the constructor reach every script.
	/// </summary>
	protected Context ctx=Context.getContext();
	
	public World(){
		ctx.ctl=new Controller();
		ctx.wind=new Wind(ctx);
		ctx.crashTest=false;
		ctx.forceLoadParams=true;
		// Tests may change this static, so it is reset for each.
		UnityEngine.Time.deltaTime=0.02f;
	}
	
	public static int freePort(){
		// Port 0 lets the system pick; the port is known free only when Stop returns.
		TcpListener l=new TcpListener(IPAddress.Loopback,0);
		l.Start();
		int port=((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}
}

// the content server stand-in, served as the README says
public class ContentServer : IDisposable
{
	private Process process;
	public string address;
	
	public ContentServer(){
		string dir=AppContext.BaseDirectory;
		// Walks up from the build output; with no such folder it reaches the root, where the null
		// directory makes Path.Combine throw.
		while(!Directory.Exists(Path.Combine(dir,"stubs","server"))){
			dir=Path.GetDirectoryName(dir);
		}
		int port=World.freePort();
		ProcessStartInfo si=new ProcessStartInfo("python3","-m http.server "+port+" --bind 127.0.0.1 --directory "+Path.Combine(dir,"stubs","server"));
		si.RedirectStandardError=true;
		si.RedirectStandardOutput=true;
		process=Process.Start(si);
		address="http://127.0.0.1:"+port;
		// Waits up to 100 tries of 100 ms, about 10 s, for the server to accept.
		for(int i=0;i<100;i++){
			try{
				new TcpClient("127.0.0.1",port).Dispose();
				return;
			}
			catch(SocketException){
				Thread.Sleep(100);
			}
		}
		throw new Exception("the content server did not start");
	}
	
	public void Dispose(){
		// Ends the server once the class's tests are done.
		process.Kill();
	}
}
