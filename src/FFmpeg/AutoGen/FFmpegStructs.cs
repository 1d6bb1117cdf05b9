/*
 * Unsafe C# structs that mirror FFmpeg's native structures for interop. Pointer fields need an
 * unsafe context, and field order fixes the sequential memory layout.
 */
using System;

namespace FFmpeg.AutoGen
{
	public unsafe struct AVBitStreamFilter
	{
		public sbyte* name;
		public int priv_data_size;
		/// <summary>
		/// This IntPtr holds a native function pointer without a type, so calling it needs a
		/// delegate marshalled from the pointer.
		/// </summary>
		public IntPtr filter;
		public IntPtr close;
		public AVBitStreamFilter* next;
	}

	public unsafe struct AVBufferRef
	{
		public AVBuffer* buffer;
		public sbyte* data;
		public int size;
	}

	public unsafe struct AVBufferSinkParams
	{
		public AVPixelFormat* pixel_fmts;
	}

	public struct AVCPBProperties
	{
		public int max_bitrate;
		public int min_bitrate;
		public int avg_bitrate;
		public int buffer_size;
		/// <summary>
		/// ulong matches a 64-bit unsigned native field; the other fields here are 32-bit ints.
		/// </summary>
		public ulong vbv_delay;
	}

	public unsafe struct AVChapter
	{
		public int id;
		public AVRational time_base;
		public long start;
		public long end;
		public AVDictionary* metadata;
	}

	public unsafe struct AVClass
	{
		public sbyte* class_name;
		public IntPtr item_name;
		public AVOption* option;
		public int version;
		public int log_level_offset_offset;
		public int parent_log_context_offset;
		public IntPtr child_next;
		public IntPtr child_class_next;
		public AVClassCategory category;
		public IntPtr get_category;
		public IntPtr query_ranges;
	}
}
