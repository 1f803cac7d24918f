#!/bin/bash
# Starts the hosts the desk service needs, on 127.0.0.1 only: Redis and RabbitMQ (Debian packages,
# installed when missing), and waits until each answers. Printers are any listener, e.g. socat.
set -e
export RABBITMQ_NODENAME=rabbit@localhost RABBITMQ_NODE_IP_ADDRESS=127.0.0.1 ERL_EPMD_ADDRESS=127.0.0.1
export RABBITMQ_SERVER_ADDITIONAL_ERL_ARGS="-kernel inet_dist_use_interface {127,0,0,1}"
export RABBITMQ_CTL_ERL_ARGS="-kernel inet_dist_use_interface {127,0,0,1}"

if ! command -v redis-server >/dev/null || ! command -v rabbitmq-server >/dev/null || ! command -v socat >/dev/null; then
    apt-get -o DPkg::Lock::Timeout=600 update
    DEBIAN_FRONTEND=noninteractive apt-get -o DPkg::Lock::Timeout=600 install -y redis-server rabbitmq-server socat
fi

redis-cli -h 127.0.0.1 ping >/dev/null 2>&1 || redis-server --bind 127.0.0.1 --port 6379 --daemonize yes --save ''
rabbitmqctl -n rabbit@localhost status >/dev/null 2>&1 || rabbitmq-server -detached

timeout 30 sh -c 'until redis-cli -h 127.0.0.1 ping >/dev/null 2>&1; do sleep 1; done'
timeout 180 sh -c 'until rabbitmqctl -n rabbit@localhost await_startup >/dev/null 2>&1; do sleep 2; done'
echo "Redis 127.0.0.1:6379 and RabbitMQ 127.0.0.1:5672 are up"
