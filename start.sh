#!/usr/bin/env bash
# Serves the relay as /PushRelayWebservice and the data provider stand-in as /DataProviderWebService
# on port 80 of localhost: nginx in front of fastcgi-mono-server4. Build src/ first.
# Given a command, it runs it while serving and ends with it; else it serves until stopped.
# Either way it stops all that it started.
set -u
root=$(cd "$(dirname "$0")" && pwd)
run=$(mktemp -d)
pids=()
stop() {
	kill "${pids[@]}" 2>/dev/null
	wait
	rm -rf "$run"
}
trap stop EXIT
trap 'exit 130' INT TERM

# Browse opens its file dialog inside the server process, which needs an X display
if [ -z "${DISPLAY:-}" ]; then
	Xvfb -displayfd 3 -nolisten tcp 3>"$run/display" &
	pids+=($!)
	until [ -s "$run/display" ]; do sleep 0.1; done
	export DISPLAY=:$(cat "$run/display")
fi

# The code joins paths with '\': MONO_IOMAP=all maps them. Windows Forms on a request thread
# crashes on key presses unless its input method is disabled.
MONO_IOMAP=all MONO_WINFORMS_XIM_STYLE=disabled fastcgi-mono-server4 --socket=tcp:127.0.0.1:9000 \
	--applications=/PushRelayWebservice:"$root/src",/DataProviderWebService:"$root/stubs/DataProviderWebService" &
pids+=($!)
nginx -p "$run" -c "$root/nginx.conf" &
pids+=($!)

tries=0
until curl -sf -o /dev/null http://localhost/PushRelayWebservice/push.xml; do
	tries=$((tries+1))
	if [ $tries -gt 120 ] || ! kill -0 "${pids[@]}" 2>/dev/null; then
		echo "The relay did not start" >&2
		exit 1
	fi
	sleep 0.5
done
echo "Serving http://localhost/PushRelayWebservice/ (DISPLAY=$DISPLAY)"

if [ $# -gt 0 ]; then
	"$@"
	exit $?
fi
wait
