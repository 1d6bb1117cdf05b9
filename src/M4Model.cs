/// <summary>
/// Enums for the M4 content model: modules, frames, commands, conditions, global values, text and
/// buttons. Every type except M4GlobalValueType uses implicit numbering, so a member's value is its
/// position. Inserting or reordering members therefore shifts the numbers of every later member. A
/// default-initialised field of any of these types takes the member at 0, such as both, unknown or
/// none.
/// </summary>
public enum M4ModelRotationType
{
	both,
	horizontal,
	vertical
}

public enum M4TryoutMode
{
	both,
	only_icon,
	only_frame
}

/// <summary>
/// unknown is 0, so a command left unset reads as unknown. The later commands take successive
/// numbers, with global_fade at 1 and change_scene at 2.
/// </summary>
public enum M4CmdType
{
	unknown,
	global_fade,
	change_scene,
	move_object,
	rotate_object,
	scale_object,
	scale_object_by_axis,
	fade_object,
	set_active,
	play_audio,
	pause_audio,
	stop_audio,
	stop_all_sounds,
	stop_all_bgms,
	set_take_photo_state,
	play_animation,
	pause_animation,
	stop_animation,
	open_web_side,
	open_dialogue,
	open_lang_dialogue,
	click_btn,
	set_global_value,
	add_global_value,
	play_video,
	play_target_video,
	pause_video,
	stop_video,
	set_video_full_screen,
	go_to_page,
	open_phone,
	open_email,
	open_map,
	open_scratch,
	set_earpiece_mode,
	play_paused_audio,
	on_close_btn_event,
	set_event_active,
	set_qr_scan_active,
	open_interaction,
	bg_download_file,
	vibrate,
	save_video_path_from_url,
	share_video_path_from_url,
	request_server_exe_m4_events,
	save_current_photo,
	upload_current_photo,
	share_current_photo,
	probability_exe_event,
	delay_exe_event,
	set_cor_data_value,
	call_native_method,
	close_dialogue,
	slam_ground_plane,
	change_text,
	set_string_global_value,
	set_time_global_value,
	add_time_global_value,
	subtract_time_global_value,
	start_time_global_value,
	pause_time_global_value,
	proximity_detection,
	keyin_string_global_value,
	select_object,
	scale_object_add,
	take_photo,
	record_video,
	flip_front_camera,
	pause_game,
	resume_game,
	close_interaction,
	undo_select_object,
	save_select_object,
	change_image,
	set_identify_active,
	play_bgm,
	loop_bgm,
	show_element,
	hide_element
}

public enum M4TextAlignment
{
	center,
	left,
	right
}

public enum M4TextReference
{
	text,
	value
}

/// <summary>
/// text is 1 and digital is 2, then time is forced to 4. That leaves 3 unused, and os through
/// event_id run from 5 to 10.
/// </summary>
public enum M4GlobalValueType
{
	None,
	text,
	digital,
	time = 4,
	os,
	lang,
	nudid,
	track_id,
	interactive_id,
	event_id
}

/// <summary>
/// Four judgments, numbered from more_than at 0 to is_ratio at 3. Unlike M4ConditionType, there is
/// no not-equal member here.
/// </summary>
public enum M4GlobalValueJudgeType
{
	more_than,
	less_than,
	equal,
	is_ratio
}

/// <summary>
/// none is 0. The value_, string_value_ and time_value_ groups keep comparisons apart by the kind
/// of global value being compared.
/// </summary>
public enum M4ConditionType
{
	none,
	enable_scene,
	click,
	video_finish,
	ani_start,
	ani_finish,
	on_change_scene,
	value_more_than,
	value_less_than,
	value_equal,
	value_not_equal,
	value_is_ratio,
	value_is_not_ratio,
	is_object_active,
	is_event_active,
	is_ani_playing,
	probability,
	video_play,
	video_pause,
	video_stop,
	on_take_photo_idle,
	on_take_photo_done,
	on_take_photo_instant,
	disable_scene,
	on_scan_target,
	on_object_enable,
	is_video_playing,
	photo_frame_state,
	on_record_video_done,
	on_pause_app,
	on_resume_app,
	on_retake_photo,
	xray_mask_touching,
	is_bg_download_finish,
	string_value_equal,
	string_value_not_equal,
	time_value_more_than,
	time_value_less_than,
	time_value_equal,
	time_value_not_equal,
	time_value_equal_now,
	time_value_not_equal_now,
	time_value_more_than_now,
	time_value_less_than_now,
	on_trigger_enter,
	on_trigger_exit,
	on_proximity_open,
	longtap,
	on_img_library_created,
	end_m4_obj_select,
	timepart1,
	timepart2,
	timepart3,
	timepart4,
	global_values_comparator,
	global_values_compare,
	time_global_values_compare_comparator,
	time_global_values_compare_time,
	time_global_values_contrast,
	time_global_values_contrast_time,
	time_global_values_finish_status,
	time_global_values_pausing_status,
	time_global_values_finish_remind_time,
	time_global_values_finish_remind_stop_time
}

public enum M4KeyFrameVer
{
	DefaultVer,
	GreenKeyVer,
	WidelyVer
}

/// <summary>
/// front_camera_btn is 0, so an unset field means the front camera button rather than no button.
/// </summary>
public enum M4PFDefaultBtnType
{
	front_camera_btn,
	back_camera_btn,
	record_btn,
	flash_btn,
	take_photo_btn,
	counter_0_btn,
	counter_3_btn,
	counter_10_btn,
	save_btn,
	share_btn,
	retake_btn,
	close_btn
}

public enum M4ElementImageFlipType
{
	none,
	horizontally,
	vertically,
	both
}

public enum M4Slam360VideoType
{
	normal,
	portal_ball
}

public enum M4DialogueBtnType
{
	one_btn,
	two_btn
}

public enum M4FrameType
{
	no_frame,
	normal_frame,
	photoframe,
	tryout,
	xray,
	xray_frame,
	drawar,
	surprise,
	m4_scene_frame
}

/// <summary>
/// The numbering differs from ModuleType. Here unknown is 0 and imageoverlay is 1, while ModuleType
/// has Unknown at -1 and imageoverlay at 0, so the two types cannot be cast into each other by
/// value.
/// </summary>
public enum M4ModuleType
{
	unknown,
	imageoverlay,
	model3d,
	X,
	video,
	videoplayback,
	keyframevideo,
	vr360video,
	slamvideo,
	slam360video,
	slamkeyframevideo,
	AR360,
	audio,
	gif,
	model,
	geo_map,
	model_360,
	portal_environment,
	vuforia_image_loader,
	vuforia_object_loader,
	mirror_reflection,
	hdrp_mirror_reflection,
	space_transform_reflection,
	imagetracking
}
