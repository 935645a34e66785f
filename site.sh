#!/bin/bash
# Starts or stops the site on this machine: the local mail server (aiosmtpd on 127.0.0.1:25),
# fastcgi-mono-server4 with the site's folder 004_part/, and nginx on 127.0.0.1:$PORT in front of it.
# Usage: ./site.sh start | stop      (build first: make)
cd "$(dirname "$0")"
ROOT=$PWD
SITE=$ROOT/004_part
RUN=$ROOT/build/run
PORT=${PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}

stop() {
	[ -f "$RUN/nginx.pid" ] && kill "$(cat "$RUN/nginx.pid")" 2>/dev/null
	for p in fastcgi mail; do
		[ -f "$RUN/$p.pid" ] && kill "$(cat "$RUN/$p.pid")" 2>/dev/null && rm -f "$RUN/$p.pid"
	done
	sleep 1
}

start() {
	stop
	mkdir -p "$RUN" "$SITE/UpLoad"
	if [ ! -f "$SITE/App_Data/news.db" ]; then
		sqlite3 "$SITE/App_Data/news.db" < "$SITE/App_Data/schema.sql" || exit 1
	fi
	/usr/bin/python3 -u -m aiosmtpd -n -l 127.0.0.1:25 > "$RUN/mail.log" 2>&1 &
	echo $! > "$RUN/mail.pid"
	fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:$FCGI_PORT > "$RUN/fastcgi.log" 2>&1 &
	echo $! > "$RUN/fastcgi.pid"
	cat > "$RUN/nginx.conf" <<CONF
user root;
worker_processes 1;
pid $RUN/nginx.pid;
error_log $RUN/nginx.log;
events { worker_connections 64; }
http {
	include /etc/nginx/mime.types;
	access_log off;
	client_max_body_size 20m;
	server {
		listen 127.0.0.1:$PORT;
		root $SITE;
		location = / { rewrite ^ /index.aspx last; }
		location ~ ^/(src|Bin|App_Data|Config)/ { deny all; }
		location ~* \.(css|js|gif|jpg|jpeg|png|bmp|swf|ico|htm|html|txt|zip|rar)$ { }
		location / {
			fastcgi_pass 127.0.0.1:$FCGI_PORT;
			include /etc/nginx/fastcgi_params;
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
			fastcgi_param PATH_INFO "";
			charset gb2312;
		}
	}
}
CONF
	nginx -c "$RUN/nginx.conf" -p "$RUN" || exit 1
	for i in $(seq 1 60); do
		curl -sf -o /dev/null "http://127.0.0.1:$PORT/Utility/Imprint.aspx" && break
		sleep 1
	done
	echo "The site runs at http://127.0.0.1:$PORT/ (stop it with ./site.sh stop)"
}

case "$1" in
	start) start ;;
	stop) stop ;;
	*) echo "usage: $0 start|stop"; exit 2 ;;
esac
