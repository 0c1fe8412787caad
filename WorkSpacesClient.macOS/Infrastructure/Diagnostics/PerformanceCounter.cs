using System.Diagnostics;
using System.Runtime.InteropServices;
using LogInterface = WorkSpacesClient.Common.Infrastructure.Diagnostics.Log;
using IPerfCounter = WorkSpacesClient.Common.Infrastructure.Diagnostics.IPerformanceCounter;

namespace WorkSpacesClient.macOS.Infrastructure.Diagnostics;

/// <summary>
/// macOS native performance counter.
///
/// Memory: Process.GetCurrentProcess().WorkingSet64 in bytes.
///
/// CPU: process CPU accounting via Process.TotalProcessorTime; each sample
/// reports the percentage of wall time since the previous sample,
/// normalized by core count.
///
/// System idle: host_processor_info(PROCESSOR_CPU_LOAD_INFO) idle ticks.
/// The first CPU and idle samples prime the previous sample and return 0.
/// </summary>
public sealed class PerformanceCounter : IPerfCounter {

	private readonly int _processorCount;
	private bool _disposed;

	public PerformanceCounter() {
		// Kept at least 1 so the CPU percentage never divides by zero.
		_processorCount = Math.Max(1, Environment.ProcessorCount);
		LogInterface.Debug($"PerformanceCounter ctor: initialised (processorCount={_processorCount})");
	}

	#region Public API
	public void Initialize() {
		if (_disposed) {
			LogInterface.Error("PerformanceCounter.Initialize called on disposed instance");
			return;
		}
		try {
			// Prime the CPU and idle samples so that later reads return deltas.
			_ = ProcessorTime;
			_ = IdleProcessorTime;
		} catch (Exception ex) {
			LogInterface.Warning("PerformanceCounter.Initialize: " + ex.GetType().Name + ": " + ex.Message);
		}
	}
	#endregion

	/// <summary>
	/// One lock guards both sample baselines and the disposed flag write.
	/// </summary>
	private readonly object _lock = new object();

	#region Private bytes / RSS

	/// <summary>
	/// Resident-set size of the current process in bytes.
	/// </summary>
	public float PrivateByte => CalculatePrivateByte();

	private float CalculatePrivateByte() {
		if (_disposed) {
			LogInterface.Error("PerformanceCounter.PrivateByte accessed on disposed instance");
			return 0;
		}
		try {
			// WorkingSet64 returns bytes of the resident set for the current
			// process.
			using var proc = Process.GetCurrentProcess();
			long bytes = proc.WorkingSet64;
			return bytes;
		} catch (Exception ex) {
			LogInterface.Warning("PerformanceCounter.PrivateByte: " + ex.GetType().Name + ": " + ex.Message);
			return 0;
		}
	}

	#endregion

	#region CPU utilization (own task)

	private DateTime _lastProcSampleWallClock;
	private TimeSpan _lastProcSampleCpuTime;
	private bool _hasProcSample;

	/// <summary>
	/// Process CPU utilization percent, 0-100, normalised by core count.
	/// First sample returns 0 (no delta).
	/// </summary>
	public float ProcessorTime => CalculateProcessorTime();

	private float CalculateProcessorTime() {
		if (_disposed) {
			LogInterface.Error("PerformanceCounter.ProcessorTime accessed on disposed instance");
			return 0;
		}
		DateTime now;
		TimeSpan cpu;
		try {
			// The samples are taken outside the lock, so slow process queries never hold it.
			now = DateTime.UtcNow;
			using var proc = Process.GetCurrentProcess();
			cpu = proc.TotalProcessorTime;
		} catch (Exception ex) {
			LogInterface.Warning("PerformanceCounter.ProcessorTime: " + ex.GetType().Name + ": " + ex.Message);
			return 0;
		}
		// Reading and replacing the baseline under the lock keeps concurrent callers from
		// measuring against the same old sample.
		lock (_lock) {
			if (!_hasProcSample) {
				_lastProcSampleWallClock = now;
				_lastProcSampleCpuTime = cpu;
				_hasProcSample = true;
				return 0;
			}
			var wallDelta = now - _lastProcSampleWallClock;
			var cpuDelta = cpu - _lastProcSampleCpuTime;
			_lastProcSampleWallClock = now;
			_lastProcSampleCpuTime = cpu;
			// Covers two reads in the same tick or a wall clock that stepped backwards.
			if (wallDelta.Ticks <= 0) {
				return 0;
			}
			// CPU time / wall time = fraction of one CPU consumed in the wall
			// window. Multiply by 100 for percent and divide by cores for
			// whole-system percent.
			double cpuPct = cpuDelta.Ticks * 100.0 / ((double)wallDelta.Ticks * _processorCount);
			// The clamps guarantee the result always lies in 0-100.
			if (cpuPct < 0) cpuPct = 0;
			if (cpuPct > 100) cpuPct = 100;
			return (float)Math.Round(cpuPct, 2);
		}
	}

	#endregion

	#region System idle (host_processor_info)

	/// <summary>
	/// Overall system CPU idle percent (0-100), computed from per-CPU idle
	/// ticks since the previous sample. Each read advances the baseline.
	/// First sample returns 0 and primes the baseline.
	/// </summary>
	public float IdleProcessorTime => CalculateIdleProcessorTime();

	private bool _hasSysSample;
	private long _lastTotalTicks;

	private float CalculateIdleProcessorTime() {
		if (_disposed) {
			LogInterface.Error("PerformanceCounter.IdleProcessorTime accessed on disposed instance");
			return 0;
		}
		long total, idle;
		try {
			(total, idle) = GetSystemCpuTicks();
		} catch (Exception ex) {
			LogInterface.Warning("PerformanceCounter.IdleProcessorTime: " + ex.GetType().Name + ": " + ex.Message);
			return 0;
		}
		lock (_lock) {
			if (!_hasSysSample) {
				_lastTotalTicks = total;
				_lastIdleTicks = idle;
				_hasSysSample = true;
				return 0;
			}
			long totalDelta = total - _lastTotalTicks;
			long idleDelta  = idle  - _lastIdleTicks;
			_lastTotalTicks = total;
			_lastIdleTicks  = idle;
			// No elapsed ticks yields 0 rather than a division by zero.
			if (totalDelta <= 0) {
				return 0;
			}
			// Example: 400 total ticks of which 300 are idle gives 75.
			double idlePct = (double)idleDelta * 100.0 / totalDelta;
			if (idlePct < 0) idlePct = 0;
			if (idlePct > 100) idlePct = 100;
			return (float)Math.Round(idlePct, 2);
		}
	}
	private long _lastIdleTicks;

	/// <summary>
	/// Uses host_processor_info with PROCESSOR_CPU_LOAD_INFO, returns
	/// (totalTicksSeen, idleTicksSeen) summed across all CPUs.
	///
	/// host_processor_info signature per Mach headers:
	///   kern_return_t host_processor_info(host_t host,
	///                                     processor_flavor_t flavor,
	///                                     natural_t *out_processor_count,
	///                                     processor_info_array_t *out_processor_info,
	///                                     mach_msg_type_number_t *out_processor_info_count);
	/// flavor = PROCESSOR_CPU_LOAD_INFO (2). Output per CPU is
	/// uint32 ticks[CPU_STATE_MAX] (user, system, idle, nice), with
	/// CPU_STATE_MAX = 4. The buffer is mach-allocated; caller must vm_deallocate.
	/// </summary>
	private const int PROCESSOR_CPU_LOAD_INFO = 2;
	private const int CPU_STATE_USER   = 0;
	private const int CPU_STATE_SYSTEM = 1;
	private const int CPU_STATE_IDLE   = 2;
	private const int CPU_STATE_NICE   = 3;
	private const int CPU_STATE_MAX    = 4;

	/// <summary>
	/// Mach calls resolved from the system library by absolute path.
	/// </summary>
	[DllImport("/usr/lib/libSystem.dylib", EntryPoint = "host_processor_info")]
	private static extern int host_processor_info(
		uint host, int flavor, out int processorCount,
		out IntPtr processorInfo, out int processorInfoCount);

	[DllImport("/usr/lib/libSystem.dylib", EntryPoint = "mach_host_self")]
	private static extern uint mach_host_self();

	[DllImport("/usr/lib/libSystem.dylib", EntryPoint = "vm_deallocate")]
	private static extern int vm_deallocate(uint targetTask, IntPtr address, int size);

	[DllImport("/usr/lib/libSystem.dylib", EntryPoint = "mach_task_self")]
	private static extern uint mach_task_self();

	private static unsafe (long total, long idle) GetSystemCpuTicks() {
		int kr = host_processor_info(
			mach_host_self(),
			PROCESSOR_CPU_LOAD_INFO,
			out int processorCount,
			out IntPtr processorInfo,
			out int processorInfoCount);
		// A non-zero kern_return_t throws. The callers catch it and return 0.
		if (kr != 0) {
			throw new InvalidOperationException($"host_processor_info failed with error code {kr}");
		}
		try {
			long total = 0;
			long idle = 0;
			int* p = (int*)processorInfo;
			for (int i = 0; i < processorCount; i++) {
				// Each CPU occupies CPU_STATE_MAX consecutive 32-bit counters.
				int offset = i * CPU_STATE_MAX;
				// Read as unsigned so counters above int.MaxValue do not turn negative.
				long user   = (uint)p[offset + CPU_STATE_USER];
				long sys    = (uint)p[offset + CPU_STATE_SYSTEM];
				long ticks_idle = (uint)p[offset + CPU_STATE_IDLE];
				long nice   = (uint)p[offset + CPU_STATE_NICE];
				total += user + sys + ticks_idle + nice;
				idle  += ticks_idle;
			}
			return (total, idle);
		} finally {
			// The size is in bytes, 4 per counter. The finally block returns the Mach buffer even
			// if summing throws.
			vm_deallocate(mach_task_self(), processorInfo, processorInfoCount * 4);
		}
	}

	#endregion

	public void Dispose() {
		// After this, every read logs an error and returns 0. No native resource is held between
		// calls.
		lock (_lock) { _disposed = true; }
	}
}
