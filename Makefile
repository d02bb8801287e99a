BIN = src/PasswordsDotNet/bin

all: $(patsubst stubs/%/,$(BIN)/%.dll,$(wildcard stubs/*/))

.SECONDEXPANSION:
$(BIN)/%.dll: $$(wildcard stubs/%/*.cs)
	mkdir -p $(BIN) && mcs -target:library -out:$@ $^

test: all
	./run.sh & P=$$!; \
	for i in $$(seq 120); do curl -sf -o /dev/null http://127.0.0.1:8080/ && break; sleep 1; done; \
	dotnet test tests; R=$$?; kill $$P; wait $$P; exit $$R

.PHONY: all test
