#!/bin/bash
# Starts or stops the stand-ins, all on 127.0.0.1 (see README.md):
#   the SQL Server stand-in (stubs/sqlserver) on 14330, seeded with quavaTia's example schema;
#   fastcgi-mono-server4 on 19000 serving the chat server stand-in (stubs/chatserver) at /chat
#   and quavaTia's example (quavaTia/example) at /quavaTia; nginx on 18080 in front of it.
# usage: stubs/stubs.sh start|stop   (after dotnet build)
ROOT=$(cd "$(dirname "$0")/.." && pwd)
RUN=/tmp/velvidex-stubs
case "$1" in
start)
	"$0" stop
	mkdir -p $RUN
	dotnet "$ROOT/stubs/sqlserver/bin/sqlserver.dll" 14330 "$ROOT/quavaTia/example/schema.sql" > $RUN/sqlserver.log 2>&1 &
	echo $! > $RUN/sqlserver.pid
	MONO_IOMAP=all fastcgi-mono-server4 /applications=/chat:"$ROOT/stubs/chatserver/",/quavaTia:"$ROOT/quavaTia/example/" \
		/socket=tcp:127.0.0.1:19000 > $RUN/fastcgi.log 2>&1 &
	echo $! > $RUN/fastcgi.pid
	nginx -p $RUN/ -c "$ROOT/stubs/nginx.conf" || exit 1
	# the first requests compile the pages; wait until both answer
	for url in chat/CSService.asmx quavaTia/default.aspx; do
		for i in $(seq 60); do
			curl -sf -o /dev/null "http://127.0.0.1:18080/$url" && break
			sleep 1
		done
		curl -sf -o /dev/null "http://127.0.0.1:18080/$url" || { echo "stand-in at /$url does not answer; see $RUN"; exit 1; }
	done
	;;
stop)
	[ -f $RUN/nginx.pid ] && nginx -p $RUN/ -c "$ROOT/stubs/nginx.conf" -s stop 2>/dev/null
	for p in sqlserver fastcgi; do
		if [ -f $RUN/$p.pid ]; then
			pid=$(cat $RUN/$p.pid)
			kill $pid 2>/dev/null
			while kill -0 $pid 2>/dev/null; do sleep 0.2; done
		fi
		rm -f $RUN/$p.pid
	done
	true
	;;
esac
