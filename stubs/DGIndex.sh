#!/bin/bash
# Stand-in for DGIndex.exe, the MPEG-2 indexer the program starts from its Tools folder as
#   -i <source> -o <base> ... [-preview] ... -exit
# (through the launcher DGIndex.c, since the worker waits while a process named "DGIndex" runs).
# ffprobe (Debian's ffmpeg) measures the source; this writes <base>.log, and without -preview
# <base>.d2v, in the form Tools/DgindexBackgroundWorker reads.
preview=0
while [ $# -gt 0 ]; do
    case "$1" in
        -i) source="$2"; shift ;;
        -o) base="$2"; shift ;;
        -preview) preview=1 ;;
    esac
    shift
done
probe() { ffprobe -v error -select_streams v:0 -of default=noprint_wrappers=1:nokey=1 "$@" "$source"; }
width=$(probe -show_entries stream=width)
height=$(probe -show_entries stream=height)
aspect=$(probe -show_entries stream=display_aspect_ratio)
rate=$(probe -show_entries stream=r_frame_rate)
field_order=$(probe -show_entries stream=field_order)
types=$(probe -show_entries frame=pict_type | tr -d '\n ')
case "$aspect" in
    4:3) aspect="4:3 [2]" ;; 16:9) aspect="16:9 [3]" ;; 221:100) aspect="2.21:1 [4]" ;; *) aspect="1:1 [1]" ;;
esac
case "$rate" in
    25/1) rate="25.000000"; standard=PAL ;; 24000/1001) rate="23.976024"; standard=Film ;; *) rate="29.970030"; standard=NTSC ;;
esac
case "$field_order" in
    progressive) frame_type=Progressive; field=Top ;; bb|bt) frame_type=Interlaced; field=Bottom ;; *) frame_type=Interlaced; field=Top ;;
esac
if [ "$preview" = 0 ]; then
    # One line per group of pictures; from the eighth token on, one flag byte per frame whose
    # bits 4-5 give its type: 1 = I, 2 = P, 3 = B.
    {
        printf 'DGIndexProjectFile16\n1\n%s\n\nStream_Type=1\nMPEG_Type=2\niDCT_Algorithm=3\nYUVRGB_Scale=1\nLuminance_Filter=0,0\nClipping=0,0,0,0\nAspect_Ratio=%s\nPicture_Size=%sx%s\nField_Operation=0\nFrame_Rate=%s\nLocation=0,0,0,0\n\n' \
            "$source" "${aspect% *}" "$width" "$height" "$rate"
        echo "$types" | sed 's/I/\nI/g' | sed '/^$/d' | while read -r group; do
            printf '7 0 0 0 0 0 0'
            echo "$group" | sed 's/./ &/g; s/I/10/g; s/P/20/g; s/B/30/g'
        done
        printf '\nFINISHED  100.00%% %s\n' "$standard"
    } > "$base.d2v"
fi
cat > "$base.log.tmp" <<LOG
Stream Type: MPEG2 Program
Profile: main@main
Frame Size: ${width}x${height}
Aspect Ratio: $aspect
Frame Rate: $rate fps
Video Type: $standard
Frame Type: $frame_type
Coded Number: ${#types}
Playback Number: ${#types}
Field Order: $field
Remain: FINISH
LOG
mv "$base.log.tmp" "$base.log"
