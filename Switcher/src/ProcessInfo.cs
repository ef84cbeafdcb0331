/*
 * Wraps a process ID and lazily fetches the process's executable path and private memory usage
 * through native calls, caching each result after the first read. Each lookup opens its own handle
 * and closes it in a finally block. GetProcesses reads process IDs into a 512-slot buffer and
 * builds one instance for each ID returned.
 */
namespace Switcher
{
  using System;
  using System.IO;
  using System.Runtime.InteropServices;
  using System.Text;

  public class ProcessInfo
  {
    private const int MaximumProcessCount = 512;

    private uint _processID;
    private string _exeFilename;
    private bool _hasMemory;
    private NativeMethods.ProcessMemoryCounters _memory;

    public ProcessInfo(uint processID)
    {
      _processID = processID;
    }

    public uint ProcessID
    {
      get { return _processID; }
    }

    public string ProcessName
    {
      get { return Path.GetFileNameWithoutExtension(ExeFilename); }
    }

    public string ExeFilename
    {
      get
      {
        if (_exeFilename == null)
        {
          EnsureExeFilename();
        }

        return _exeFilename;
      }
    }

    public long PrivateUsage
    {
      get
      {
        if (!_hasMemory)
        {
          EnsureMemory();
        }

        return _memory.PrivateUsage.ToInt64();
      }
    }

    private void EnsureExeFilename()
    {
      // Set to empty before querying so that a failed open or query still leaves a non-null value,
      // which stops ExeFilename from retrying on later reads.
      _exeFilename = string.Empty;
      IntPtr processHandle = NativeMethods.OpenProcess(
        NativeMethods.ProcessAccessFlags.QueryInformation, 
        false, 
        _processID);

      if (processHandle != IntPtr.Zero)
      {
        try
        {
          StringBuilder buffer = new StringBuilder(MaximumProcessCount);
          uint bufferCapacity = (uint)buffer.Capacity;

          if (NativeMethods.QueryFullProcessImageName(processHandle, 0, buffer, ref bufferCapacity))
          {
            _exeFilename = buffer.ToString();
          }
        }
        finally
        {
          NativeMethods.CloseHandle(processHandle);
        }
      }
    }

    private void EnsureMemory()
    {
      // Flagged before querying so that a failure is not retried; if the process cannot be opened,
      // _memory keeps its default value and PrivateUsage reports 0.
      _hasMemory = true;

      IntPtr processHandle = NativeMethods.OpenProcess(
        NativeMethods.ProcessAccessFlags.QueryInformation | NativeMethods.ProcessAccessFlags.VMRead,
        false, 
        _processID);

      if (processHandle != IntPtr.Zero)
      {
        try
        {
          uint cb = (uint)Marshal.SizeOf(typeof(NativeMethods.ProcessMemoryCounters));
          if (!NativeMethods.GetProcessMemoryInfo(processHandle, out _memory, cb))
          {
            // Reset to a zeroed struct so that a failed call yields zero usage rather than partial
            // data.
            _memory = new NativeMethods.ProcessMemoryCounters();
          }
        }
        finally
        {
          NativeMethods.CloseHandle(processHandle);
        }
      }
    }

    public static ProcessInfo[] GetProcesses()
    {
      uint[] procIDs = new uint[MaximumProcessCount];
      int elementSize = Marshal.SizeOf(typeof(uint));
      uint cb;
      if (NativeMethods.EnumProcesses(procIDs, (uint)(procIDs.Length * elementSize), out cb))
      {
        // cb is the number of bytes written, so 40 bytes of 4-byte IDs gives 10 processes; at most
        // 512 IDs fit in the buffer.
        int count = (int)cb / elementSize;
        ProcessInfo[] results = new ProcessInfo[count];
        for (int i = 0; i < count; i++)
        {
          results[i] = new ProcessInfo(procIDs[i]);
        }

        return results;
      }

      // fail
      return new ProcessInfo[0];
    }
  }
}
