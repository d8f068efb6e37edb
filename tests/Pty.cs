/*
 * Opens a non-blocking pseudo terminal master, links its slave device at a given path for the app
 * to open, and reads or writes raw bytes on the master until disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>The board's end of a pseudo terminal, linked where the app looks for it.</summary>
public sealed class Pty : IDisposable
{
	[DllImport("libc")] static extern int posix_openpt(int flags);
	[DllImport("libc")] static extern int grantpt(int fd);
	[DllImport("libc")] static extern int unlockpt(int fd);
	[DllImport("libc")] static extern IntPtr ptsname(int fd);
	[DllImport("libc")] static extern IntPtr read(int fd, byte[] buf, IntPtr count);
	[DllImport("libc")] static extern IntPtr write(int fd, byte[] buf, IntPtr count);
	[DllImport("libc")] static extern int close(int fd);

	readonly int _master;
	public readonly string _strLink;

	public Pty(string p_strLink)
	{
		_master = posix_openpt(2 | 0x100 | 0x800); // O_RDWR | O_NOCTTY | O_NONBLOCK
		grantpt(_master);
		unlockpt(_master);
		_strLink = p_strLink;
		// The link is removed first because creating a symbolic link fails on an existing path.
		// The link points at the slave name from ptsname.
		File.Delete(p_strLink);
		File.CreateSymbolicLink(p_strLink, Marshal.PtrToStringAnsi(ptsname(_master)));
	}

	public void Write(params byte[] p_by) => write(_master, p_by, p_by.Length);

	/// <summary>All that the app has written so far.</summary>
	public byte[] Read()
	{
		// The pause gives the app time to write before the drain.
		Thread.Sleep(100);
		List<byte> all = new List<byte>();
		byte[] buf = new byte[4096];
		// With O_NONBLOCK, read returns 0 or -1 once nothing is pending, which ends the loop.
		for (int n; (n = (int)read(_master, buf, buf.Length)) > 0;)
			all.AddRange(buf.Take(n));
		return all.ToArray();
	}

	public void Dispose()
	{
		// Closes the master and removes the link so the next Pty can reuse the path.
		close(_master);
		File.Delete(_strLink);
	}
}
